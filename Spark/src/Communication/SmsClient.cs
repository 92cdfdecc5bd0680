/*
 * Sends SMS through ICQ's web forms by acting like a browser. Connect reads the SMS login page for
 * its Set-Cookie header and a hidden "icq_ln" form value, then posts the account number and
 * password to the login endpoint. It keeps the returned cookie only if that cookie contains the
 * account number. Send throws until this has happened, strips expiry and path/domain attributes
 * from the cookie, posts the message form and reports success from the final redirect address. The
 * cookie field is the only state the two calls share, and a failed Connect clears it.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace Spark.Communication {
    /// <summary>
    /// SmsClient provides all methods which needed to send SMS with ICQ
    /// </summary>
    public class SmsClient {
        /// <summary>
        /// Set on both POST requests; the first GET in Connect sends no user agent.
        /// </summary>
        private const string UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; .NET CLR 1.1.4322)";
        private const string SmsLoginUrl = "https://www.icq.com/sms/login.php";
        private const string IcqLoginUrl = "https://www.icq.com/karma/login.php";
        private const string SmsSendUrl = "https://www.icq.com/sms/send_msg_tx.php";
        private const string IcqReferrer = "http://www.icq.com/karma/login_page.php";
        private const string FormContentType = "application/x-www-form-urlencoded";

        private int uin;
        private string password;
        /// <summary>
        /// An empty string means not connected, which Send checks before posting.
        /// </summary>
        private string cookie;

        public SmsClient(int uin, string password) {
            this.uin = uin;
            this.password = password;
            cookie = String.Empty;
        }

        public void Connect() {
            HttpWebRequest hwrLogin = (HttpWebRequest) WebRequest.Create(SmsLoginUrl);
            hwrLogin.Method = "GET";
            HttpWebResponse hwpResponse = (HttpWebResponse) hwrLogin.GetResponse();
            string cookieStr = hwpResponse.Headers["Set-Cookie"];
            StreamReader sr = new StreamReader(hwpResponse.GetResponseStream());
            string html = sr.ReadToEnd();
            sr.Close();
            hwpResponse.Close();
            // 21 is the length of the searched text name="icq_ln" value=", so the string now
            // starts at the attribute's value.
            html = html.Substring(html.IndexOf("name=\"icq_ln\" value=\"") + 21);
            // Cuts everything from the first "> onward, so text such as abc">... leaves "abc".
            string icq_ln = html.Remove(html.IndexOf("\">"), html.Length - html.IndexOf("\">"));
            NameValueCollection post = new NameValueCollection();
            post["desc"] = "";
            post["dest"] = "/OkMessage.php";
            post["service"] = "20";
            post["css"] = "sms";
            post["icq_ln"] = icq_ln;
            post["uin_email"] = uin.ToString();
            post["password"] = password;
            string postStr = String.Empty;
            // Joins each pair as key=value followed by '&'; the trailing '&' is removed
            // afterwards.
            foreach (string pst in post.AllKeys)
                postStr += HttpUtility.UrlEncode(pst) + "=" + HttpUtility.UrlEncode(post[pst]) + "&";
            postStr = postStr.Remove(postStr.Length - 1, 1);
            // URL encoding leaves only ASCII characters, so ASCII bytes lose nothing here.
            byte[] postBytes = Encoding.ASCII.GetBytes(postStr);
            hwrLogin = (HttpWebRequest) WebRequest.Create(IcqLoginUrl);
            hwrLogin.UserAgent = UserAgent;
            // Sends the cookie from the login page back so the login post belongs to the same
            // session.
            hwrLogin.Headers["COOKIE"] = cookieStr;
            hwrLogin.Referer = IcqReferrer;
            hwrLogin.Method = "POST";
            hwrLogin.ContentType = FormContentType;
            hwrLogin.ContentLength = postBytes.Length;
            Stream hwsPost = hwrLogin.GetRequestStream();
            hwsPost.Write(postBytes, 0, postBytes.Length);
            hwsPost.Close();
            hwpResponse = (HttpWebResponse) hwrLogin.GetResponse();
            cookieStr = hwpResponse.Headers["Set-Cookie"];
            hwpResponse.Close();
            // Login counts as successful only when the new Set-Cookie text contains the account
            // number.
            if (cookieStr != null && cookieStr.IndexOf(uin.ToString()) > -1)
                cookie = cookieStr;
            else {
                cookie = string.Empty;
                throw new Exception("Unable to connect.");
            }
        }

        public bool Send(int country, int carrier, int tophone, string message) {
            if (cookie == string.Empty)
                throw new InvalidOperationException("Please connect first.");
            // For a 100-character message the form's charcount field becomes "60", the characters
            // still free.
            if (message.Length > 160)
                throw new ArgumentException("Message is too long (Max length=160).");
            NameValueCollection post = new NameValueCollection();
            post["country"] = country.ToString();
            // For country 44 the prefix field is "+44".
            post["prefix"] = "+" + country;
            post["carrier"] = carrier.ToString();
            post["tophone"] = tophone.ToString();
            post["uSend"] = "1";
            post["msg"] = message;
            post["charcount"] = Convert.ToString(160 - message.Length);
            string postStr = String.Empty;
            foreach (string pst in post.AllKeys)
                postStr += HttpUtility.UrlEncode(pst) + "=" + HttpUtility.UrlEncode(post[pst]) + "&";
            postStr = postStr.Remove(postStr.Length - 1, 1);
            byte[] postBytes = Encoding.ASCII.GetBytes(postStr);
            HttpWebRequest hwrSend = (HttpWebRequest) WebRequest.Create(SmsSendUrl);
            hwrSend.UserAgent = UserAgent;
            // Each pass removes from " expires=" through the next ';', so "a=1; expires=X; b=2"
            // becomes "a=1; b=2". The field itself is rewritten, so later calls start from the
            // stripped cookie.
            while (cookie.IndexOf(" expires=") > -1)
                cookie = cookie.Remove(cookie.IndexOf(" expires="), cookie.IndexOf(";", cookie.IndexOf(" expires=")) - cookie.IndexOf(" expires=") + 1);
            // Removes the attribute text between combined cookies, leaving only name=value pairs
            // for the Cookie header.
            cookie = cookie.Replace("path=/; domain=.icq.com,", string.Empty);
            hwrSend.Headers["COOKIE"] = cookie;
            hwrSend.Referer = IcqReferrer;
            hwrSend.Method = "POST";
            hwrSend.ContentType = FormContentType;
            hwrSend.ContentLength = postBytes.Length;
            Stream hwsPost = hwrSend.GetRequestStream();
            hwsPost.Write(postBytes, 0, postBytes.Length);
            hwsPost.Close();
            HttpWebResponse hwpSend = (HttpWebResponse) hwrSend.GetResponse();
            // Success is judged from the final address after redirects: it must contain "thanks".
            // It is read before the response is closed.
            bool sent = hwpSend.ResponseUri.AbsolutePath.IndexOf("thanks") > -1;
            hwpSend.Close();
            return sent;
        }
    }
}

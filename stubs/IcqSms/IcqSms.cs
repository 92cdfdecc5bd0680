// A stand-in for the ICQ SMS web gateway that Spark's SmsClient talks to, for local runs and
// tests: it serves the login form, checks the login against the accounts it was started with
// and accepts the messages of a logged-in session.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace IcqSms {
    /// <summary>
    /// A message the gateway accepted.
    /// </summary>
    public class Sms {
        public int Uin;
        public string Country, Carrier, ToPhone, Text;

        public override string ToString() {
            return Uin + " -> +" + Country + " " + ToPhone + " (carrier " + Carrier + "): " + Text;
        }
    }

    /// <summary>
    /// The HTTP server of the stand-in.
    /// </summary>
    public class Gateway {
        private const string CookieTail = "; expires=Fri, 01-Jan-2038 00:00:00 GMT; path=/; domain=.icq.com";

        private readonly IDictionary<int, string> accounts;
        private readonly Dictionary<string, string> sessions = new Dictionary<string, string>(); // sid -> icq_ln
        private readonly Dictionary<string, int> logins = new Dictionary<string, int>(); // karma -> uin
        private readonly HttpListener listener = new HttpListener();

        /// <summary>Accepted messages, oldest first.</summary>
        public readonly List<Sms> Messages = new List<Sms>();

        /// <summary>Raised for each accepted message.</summary>
        public event Action<Sms> Accepted;

        public Gateway(IDictionary<int, string> accounts) {
            this.accounts = accounts;
        }

        public void Start(string prefix) {
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop() {
            listener.Close();
        }

        private void Serve() {
            while (true) {
                HttpListenerContext context;
                try {
                    context = listener.GetContext();
                } catch (Exception) {
                    return; // stopped
                }
                lock (Messages)
                    Handle(context.Request, context.Response);
                context.Response.Close();
            }
        }

        private void Handle(HttpListenerRequest request, HttpListenerResponse response) {
            string path = request.Url.AbsolutePath;
            if (request.HttpMethod == "GET" && path == "/sms/login.php") {
                string sid = NewToken(), icqLn = NewToken();
                sessions[sid] = icqLn;
                response.Headers.Add("Set-Cookie", "sid=" + sid + "; path=/");
                Write(response, "<form method=\"post\" action=\"/karma/login.php\">"
                    + "<input type=\"hidden\" name=\"icq_ln\" value=\"" + icqLn + "\">"
                    + "<input name=\"uin_email\"><input type=\"password\" name=\"password\"></form>");
            } else if (request.HttpMethod == "POST" && path == "/karma/login.php") {
                NameValueCollection form = ReadForm(request), cookies = ReadCookies(request);
                string icqLn, password;
                int uin;
                if (cookies["sid"] != null && sessions.TryGetValue(cookies["sid"], out icqLn) && icqLn == form["icq_ln"]
                    && int.TryParse(form["uin_email"], out uin) && accounts.TryGetValue(uin, out password)
                    && password == form["password"]) {
                    sessions.Remove(cookies["sid"]);
                    string karma = NewToken();
                    logins[karma] = uin;
                    response.Headers.Add("Set-Cookie", "uin=" + uin + CookieTail);
                    response.Headers.Add("Set-Cookie", "karma=" + karma + CookieTail);
                    Write(response, "Logged in.");
                } else {
                    response.Headers.Add("Set-Cookie", "uin=; path=/; domain=.icq.com");
                    Write(response, "Wrong login.");
                }
            } else if (request.HttpMethod == "POST" && path == "/sms/send_msg_tx.php") {
                NameValueCollection form = ReadForm(request), cookies = ReadCookies(request);
                string msg = form["msg"];
                int uin;
                bool ok = cookies["karma"] != null && logins.TryGetValue(cookies["karma"], out uin)
                    && cookies["uin"] == uin.ToString()
                    && !String.IsNullOrEmpty(form["country"]) && !String.IsNullOrEmpty(form["carrier"])
                    && !String.IsNullOrEmpty(form["tophone"]) && msg != null && msg.Length <= 160
                    && form["charcount"] == (160 - msg.Length).ToString();
                if (ok) {
                    Sms sms = new Sms { Uin = logins[cookies["karma"]], Country = form["country"],
                        Carrier = form["carrier"], ToPhone = form["tophone"], Text = msg };
                    Messages.Add(sms);
                    if (Accepted != null)
                        Accepted(sms);
                }
                response.Redirect(new Uri(request.Url, ok ? "/sms/thanks.php" : "/sms/error.php").ToString());
            } else if (request.HttpMethod == "GET" && path == "/sms/thanks.php") {
                Write(response, "Thanks, your message was sent.");
            } else if (request.HttpMethod == "GET" && path == "/sms/error.php") {
                Write(response, "Your message was not sent.");
            } else {
                response.StatusCode = 404;
            }
        }

        private static string NewToken() {
            return Guid.NewGuid().ToString("N");
        }

        private static NameValueCollection ReadForm(HttpListenerRequest request) {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.ASCII))
                return HttpUtility.ParseQueryString(reader.ReadToEnd(), Encoding.UTF8);
        }

        // The Cookie header as SmsClient sends it back: name=value pairs (and leftover
        // attributes such as path) split by ';'.
        private static NameValueCollection ReadCookies(HttpListenerRequest request) {
            NameValueCollection cookies = new NameValueCollection();
            foreach (string pair in (request.Headers["Cookie"] ?? "").Split(';')) {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    cookies[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
            }
            return cookies;
        }

        private static void Write(HttpListenerResponse response, string body) {
            byte[] bytes = Encoding.UTF8.GetBytes("<html><body>" + body + "</body></html>");
            response.ContentType = "text/html; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }

    /// <summary>
    /// Runs the stand-in: IcqSms http://127.0.0.1:PORT/ uin:password [uin:password ...]
    /// </summary>
    public static class Program {
        public static void Main(string[] args) {
            Dictionary<int, string> accounts = new Dictionary<int, string>();
            for (int i = 1; i < args.Length; i++) {
                int colon = args[i].IndexOf(':');
                accounts[int.Parse(args[i].Substring(0, colon))] = args[i].Substring(colon + 1);
            }
            Gateway gateway = new Gateway(accounts);
            gateway.Accepted += sms => Console.WriteLine(sms);
            gateway.Start(args[0]);
            Console.WriteLine("ICQ SMS stand-in listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

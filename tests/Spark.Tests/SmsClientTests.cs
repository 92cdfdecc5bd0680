/*
 * Runs SmsClient against a local IcqSms.Gateway on a free loopback port. The static constructor
 * registers a WebRequest prefix, so each request to SmsClient's fixed https address is rebuilt on
 * the gateway's http base with its path and query kept. Each test instance picks a new port,
 * points StandInCreator.Base at it, starts a fresh gateway and stops it on Dispose. The tests
 * cover delivery, a refused password, sending before connecting and an over-long text.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Spark.Communication;
using Xunit;

namespace Spark.Tests {
    /// <summary>
    /// SmsClient against the ICQ SMS stand-in (stubs/IcqSms) on a free loopback port.
    /// </summary>
    public class SmsClientTests : IDisposable {
        private class StandInCreator : IWebRequestCreate {
            /// <summary>
            /// Static because one registered creator serves the whole process. Each test's
            /// constructor overwrites it with its own gateway's base.
            /// </summary>
            public static string Base;

            public WebRequest Create(Uri uri) {
                // Only PathAndQuery of the requested URI is kept, with Base in front, so the
                // scheme, host and port come from the running test.
                return WebRequest.CreateDefault(new Uri(Base + uri.PathAndQuery));
            }
        }

        static SmsClientTests() {
            // Process-wide: SmsClient's fixed https addresses go to the stand-in of the running test.
            WebRequest.RegisterPrefix("https://www.icq.com/", new StandInCreator());
        }

        /// <summary>
        /// The gateway knows one account, 12345, with the password the passing tests use. The
        /// wrong-password test expects any other password to be refused.
        /// </summary>
        private readonly IcqSms.Gateway gateway = new IcqSms.Gateway(new Dictionary<int, string> { { 12345, "secret" } });

        public SmsClientTests() {
            // Port 0 lets the operating system pick an unused port, released at once for the
            // gateway to take.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint) free.LocalEndpoint).Port;
            free.Stop();
            StandInCreator.Base = "http://127.0.0.1:" + port;
            gateway.Start(StandInCreator.Base + "/");
        }

        public void Dispose() {
            gateway.Stop();
        }

        [Fact]
        public void ConnectThenSendDeliversTheMessage() {
            SmsClient client = new SmsClient(12345, "secret");
            client.Connect();
            // The ampersand checks that the text reaches the gateway whole. The phone number is
            // compared as the string the gateway stored.
            Assert.True(client.Send(49, 1, 1701234567, "Hello & good luck"));
            IcqSms.Sms sms = Assert.Single(gateway.Messages);
            Assert.Equal("Hello & good luck", sms.Text);
            Assert.Equal("1701234567", sms.ToPhone);
        }

        [Fact]
        public void ConnectWithWrongPasswordThrows() {
            // Assert.Throws matches the exact type, so Connect must throw a plain Exception here,
            // not a subclass.
            Exception e = Assert.Throws<Exception>(() => new SmsClient(12345, "wrong").Connect());
            Assert.Equal("Unable to connect.", e.Message);
        }

        [Fact]
        public void SendBeforeConnectThrows() {
            Assert.Throws<InvalidOperationException>(() => new SmsClient(12345, "secret").Send(49, 1, 1701234567, "Hi"));
        }

        [Fact]
        public void SendOf161CharactersThrows() {
            SmsClient client = new SmsClient(12345, "secret");
            client.Connect();
            // 161 characters is one over 160, and Send must throw before contacting the gateway,
            // so nothing is stored.
            Assert.Throws<ArgumentException>(() => client.Send(49, 1, 1701234567, new string('x', 161)));
            Assert.Empty(gateway.Messages);
        }
    }
}

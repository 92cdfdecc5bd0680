/*
 * Tests GameServer and GameClient over real loopback TCP sockets. Each test picks a free port,
 * runs the server's blocking Start on a background thread and connects GameClient objects or raw
 * TcpClient sockets. Events raised on other threads are awaited through ManualResetEvent or
 * BlockingCollection with five-second timeouts. The tests keep one order: clients connect,
 * ClientsConnected fires, and only then does StartRunning lead each client to receive its PLNO
 * line. They also check that Stop releases the port, both with clients attached and while the
 * server is still waiting for them.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using Monopolij.Remoting;
using Xunit;

namespace Monopolij.Tests
{
    public class RemotingTests
    {
        /// <summary>
        /// Binding to port 0 lets the operating system pick an unused loopback port. The port is
        /// read back and the listener stopped at once so the test's server can bind it.
        /// </summary>
        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Runs Start as GameForm does, on its own thread, and waits until the host listens.
        /// </summary>
        private static Thread Host(GameServer server)
        {
            // A background thread cannot keep the test process alive if Start never returns.
            Thread thread = new Thread(server.Start) { IsBackground = true };
            thread.Start();
            // Polls the system's active TCP listeners every 10 ms, at most 500 times (about five
            // seconds), until one is on the server's port. The thread is returned either way.
            for (int i = 0; i < 500 && !IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(e => e.Port == server.Port); i++)
                Thread.Sleep(10);
            return thread;
        }

        /// <summary>
        /// Waits up to five seconds for a client's next line and fails the test rather than hanging
        /// if none arrives.
        /// </summary>
        private static string Take(BlockingCollection<string> lines)
        {
            string line;
            Assert.True(lines.TryTake(out line, 5000));
            return line;
        }

        [Fact]
        public void ClientsGetTheirNumbersAndMessagesGoBothWays()
        {
            int port = FreePort();
            // The test expects the first client created to be given player number 1 ("PLNO 1 4")
            // and the second to be given 3, with the constructor's 4 as the last value of each
            // PLNO line.
            GameServer server = new GameServer(new List<int> { 1, 3 }, 4) { Port = port };
            ManualResetEvent connected = new ManualResetEvent(false), gone = new ManualResetEvent(false);
            BlockingCollection<MessageEventArgs> atHost = new BlockingCollection<MessageEventArgs>();
            server.ClientsConnected += delegate { connected.Set(); };
            server.MessageReceived += (s, e) => atHost.Add(e);
            Host(server);

            BlockingCollection<string>[] lines = { new BlockingCollection<string>(), new BlockingCollection<string>() };
            GameClient[] clients = new GameClient[2];
            for (int k = 0; k < 2; k++)
            {
                // Copied to a local because the for variable k is shared by every lambda and would
                // read 2 by the time messages arrive.
                BlockingCollection<string> mine = lines[k];
                clients[k] = new GameClient("localhost") { Port = port };
                clients[k].MessageReceived += (s, e) => mine.Add(e.Message.RawData);
                clients[k].ClientDisconnected += delegate { gone.Set(); };
                clients[k].Start();
                clients[k].StartRunning();
            }
            // Both clients must be attached, as ClientsConnected signals, before StartRunning
            // sends the numbers.
            Assert.True(connected.WaitOne(5000));
            server.StartRunning();
            Assert.Equal("PLNO 1 4", Take(lines[0]));
            Assert.Equal("PLNO 3 4", Take(lines[1]));

            // The client at array index 1 holds player number 3, so the host reports PlayerIndex
            // 3, not 1. The raw "IBUY 12" arrives parsed as MessageType.Buy with "12" as its first
            // parameter.
            clients[1].SendMessage("IBUY 12");
            MessageEventArgs received;
            Assert.True(atHost.TryTake(out received, 5000));
            Assert.Equal(3, received.PlayerIndex);
            Assert.Equal(MessageType.Buy, received.Message.MessageType);
            Assert.Equal("12", received.Message.Parameters[0]);

            // With 3 as the second argument, client 0's next line is the IBUY while client 1's
            // next line is TURN. So player 3 does not get its own purchase echoed back.
            server.SendToAll("IBUY 12", 3);
            server.SendToAll("TURN");
            Assert.Equal("IBUY 12", Take(lines[0]));
            Assert.Equal("TURN", Take(lines[1]));

            // Stop must close the connections, which the clients report through
            // ClientDisconnected, and free the port. Starting a new listener on it throws if the
            // server still holds it.
            server.Stop();
            Assert.True(gone.WaitOne(5000));
            TcpListener again = new TcpListener(IPAddress.Any, port);
            again.Start();
            again.Stop();
        }

        [Fact]
        public void BadLineAndLeavingClientAreReportedWithTheIndex()
        {
            int port = FreePort();
            // A single player numbered 2, so the disconnect event must carry 2.
            GameServer server = new GameServer(new List<int> { 2 }, 4) { Port = port };
            BlockingCollection<object> events = new BlockingCollection<object>();
            server.ClientsConnected += delegate { server.StartRunning(); };
            server.Exception += (s, e) => events.Add(e.Exception);
            server.ClientDisconnected += (s, e) => events.Add(e.Client);
            Host(server);

            // A raw socket lets a line the server cannot parse be written straight to it. The
            // Exception event must report that line as an ArgumentException before any disconnect.
            TcpClient raw = new TcpClient("localhost", port);
            byte[] bad = System.Text.Encoding.ASCII.GetBytes("NOPE 1\n");
            raw.GetStream().Write(bad, 0, bad.Length);
            object e1, e2;
            Assert.True(events.TryTake(out e1, 5000));
            Assert.IsType<System.ArgumentException>(e1);
            // Closing the socket must raise ClientDisconnected with the player number, 2, as
            // e.Client.
            raw.Close();
            Assert.True(events.TryTake(out e2, 5000));
            Assert.Equal(2, e2);
            server.Stop();
        }

        [Fact]
        public void AClosedConnectionIsDroppedAndTheOthersStillGetMessages()
        {
            int port = FreePort();
            // Two player numbers: one for the GameClient that stays and one for a raw socket that
            // never reads.
            GameServer server = new GameServer(new List<int> { 1, 2 }, 3) { Port = port };
            ManualResetEvent connected = new ManualResetEvent(false), gone = new ManualResetEvent(false);
            server.ClientsConnected += delegate { connected.Set(); };
            server.ClientDisconnected += delegate { gone.Set(); };
            Host(server);

            BlockingCollection<string> lines = new BlockingCollection<string>();
            GameClient stays = new GameClient("localhost") { Port = port };
            stays.MessageReceived += (s, e) => lines.Add(e.Message.RawData);
            stays.Start();
            stays.StartRunning();
            TcpClient leaves = new TcpClient("localhost", port);
            Assert.True(connected.WaitOne(5000));
            server.StartRunning();
            // The socket is closed after StartRunning, so the server has already counted it as a
            // player. Its removal must be reported before anything else is sent.
            leaves.Close();
            Assert.True(gone.WaitOne(5000));

            // Three sends after the drop: the remaining client must still get its PLNO line and
            // then all three TURN lines in order.
            for (int i = 0; i < 3; i++)
                server.SendToAll("TURN");
            Assert.StartsWith("PLNO", Take(lines));
            for (int i = 0; i < 3; i++)
                Assert.Equal("TURN", Take(lines));
            server.Stop();
        }

        [Fact]
        public void StopWhileWaitingForClientsFreesThePortQuietly()
        {
            int port = FreePort();
            GameServer server = new GameServer(new List<int> { 1 }, 4) { Port = port };
            bool failed = false;
            server.Exception += delegate { failed = true; };
            Thread start = Host(server);
            // Stop comes while Start still waits for its one client. Start must return within five
            // seconds, free the port and raise no Exception event.
            server.Stop();
            Assert.True(start.Join(5000));
            TcpListener again = new TcpListener(IPAddress.Any, port);
            again.Start();
            again.Stop();
            Assert.False(failed);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Monopolij.Remoting
{
    /// <summary>
    /// Hosts a network game over TCP: accepts one connection per network player and passes
    /// messages, one a line, between the host and those players.
    /// </summary>
    public class GameServer
    {
        #region Public Events
        /// <summary>
        /// Occurs when listening or accepting fails, or a received line is not a message.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> Exception;

        /// <summary>
        /// Occurs when every network player has connected and got its player number.
        /// </summary>
        public event EventHandler ClientsConnected;

        /// <summary>
        /// Occurs when a network player's connection closes.
        /// </summary>
        public event EventHandler<ClientEventArgs> ClientDisconnected;

        /// <summary>
        /// Occurs for each message received, with the index of the player who sent it.
        /// </summary>
        public event EventHandler<MessageEventArgs> MessageReceived;
        #endregion

        #region Public Constructor
        /// <summary>
        /// Creates a new instance of <see cref="GameServer"/>.
        /// </summary>
        /// <param name="netPlayers">The player indexes of the network players, in order of connection.</param>
        /// <param name="playerCount">The number of players in the game.</param>
        public GameServer(List<int> netPlayers, int playerCount)
        {
            this.netPlayers = netPlayers;
            this.playerCount = playerCount;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the port to listen on; the ServerPort setting by default.
        /// </summary>
        public int Port
        {
            get { return port; }
            set { port = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Listens on any address, accepts a connection for each network player and sends it its
        /// player number, then raises <see cref="ClientsConnected"/>.
        /// </summary>
        public void Start()
        {
            try
            {
                listener = new TcpListener(IPAddress.Any, port);
                listener.Start();
                foreach (int player in netPlayers)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    StreamWriter writer = new StreamWriter(client.GetStream());
                    writer.AutoFlush = true;
                    writer.NewLine = "\n";
                    clients.Add(player, client);
                    writers.Add(player, writer);
                    SendMessage(player, MessageType.PlayerNumber, player, playerCount);
                }
            }
            catch (Exception e)
            {
                // Stop closes the listener under a waiting accept.
                if (!stopped)
                    OnException(e);
                return;
            }
            if (ClientsConnected != null)
                ClientsConnected(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads each connection on a background thread.
        /// </summary>
        public void StartRunning()
        {
            foreach (int player in clients.Keys)
            {
                Thread thread = new Thread(Read);
                thread.IsBackground = true;
                thread.Start(player);
            }
        }

        /// <summary>
        /// Stops listening and closes every connection.
        /// </summary>
        public void Stop()
        {
            stopped = true;
            if (listener != null)
                listener.Stop();
            foreach (TcpClient client in clients.Values)
                client.Close();
        }

        /// <summary>
        /// Sends a line to every network player.
        /// </summary>
        public void SendToAll(string text)
        {
            SendToAll(text, -1);
        }

        /// <summary>
        /// Sends a line to every network player but one. A connection that has closed is dropped.
        /// </summary>
        /// <param name="text">The line to send.</param>
        /// <param name="exceptPlayer">The index of the player who does not get it.</param>
        public void SendToAll(string text, int exceptPlayer)
        {
            lock (writers)
            {
                foreach (KeyValuePair<int, StreamWriter> pair in new List<KeyValuePair<int, StreamWriter>>(writers))
                {
                    try
                    {
                        if (pair.Key != exceptPlayer)
                            pair.Value.WriteLine(text);
                    }
                    catch (IOException)
                    {
                        writers.Remove(pair.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Sends a message to one network player.
        /// </summary>
        public void SendMessage(int playerIndex, MessageType type, params object[] data)
        {
            writers[playerIndex].WriteLine(Message.Create(type, data));
        }
        #endregion

        #region Private Methods
        private void Read(object state)
        {
            int player = (int)state;
            try
            {
                StreamReader reader = new StreamReader(clients[player].GetStream());
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    Message message;
                    try
                    {
                        message = Message.Parse(line);
                    }
                    catch (ArgumentException e)
                    {
                        OnException(e);
                        continue;
                    }
                    if (MessageReceived != null)
                        MessageReceived(this, new MessageEventArgs(message, player));
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }

            lock (writers)
                writers.Remove(player);
            if (!stopped && ClientDisconnected != null)
                ClientDisconnected(this, new ClientEventArgs(player));
        }

        private void OnException(Exception e)
        {
            if (Exception != null)
                Exception(this, new ExceptionEventArgs(e));
        }
        #endregion

        #region Private Fields
        private List<int> netPlayers;
        private int playerCount;
        private int port = Properties.Settings.Default.ServerPort;
        private TcpListener listener;
        private Dictionary<int, TcpClient> clients = new Dictionary<int, TcpClient>();
        private Dictionary<int, StreamWriter> writers = new Dictionary<int, StreamWriter>();
        private volatile bool stopped;
        #endregion
    }
}

using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Monopolij.Remoting
{
    /// <summary>
    /// Joins a network game over TCP and passes messages, one a line, to and from its host.
    /// </summary>
    public class GameClient
    {
        #region Public Events
        /// <summary>
        /// Occurs when the connection to the host is made.
        /// </summary>
        public event EventHandler ClientConnected;

        /// <summary>
        /// Occurs when the host cannot be reached or its connection closes.
        /// </summary>
        public event EventHandler ClientDisconnected;

        /// <summary>
        /// Occurs for each message received from the host; the player index is -1.
        /// </summary>
        public event EventHandler<MessageEventArgs> MessageReceived;
        #endregion

        #region Public Constructor
        /// <summary>
        /// Creates a new instance of <see cref="GameClient"/>.
        /// </summary>
        /// <param name="host">The name or address of the host.</param>
        public GameClient(string host)
        {
            this.host = host;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the port of the host; the ServerPort setting by default.
        /// </summary>
        public int Port
        {
            get { return port; }
            set { port = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Connects to the host and raises <see cref="ClientConnected"/>, or
        /// <see cref="ClientDisconnected"/> when the host cannot be reached.
        /// </summary>
        public void Start()
        {
            try
            {
                client = new TcpClient(host, port);
            }
            catch (SocketException)
            {
                OnClientDisconnected();
                return;
            }
            writer = new StreamWriter(client.GetStream());
            writer.AutoFlush = true;
            writer.NewLine = "\n";
            if (ClientConnected != null)
                ClientConnected(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads the connection on a background thread.
        /// </summary>
        public void StartRunning()
        {
            Thread thread = new Thread(Read);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Sends a line to the host.
        /// </summary>
        public void SendMessage(string text)
        {
            writer.WriteLine(text);
        }
        #endregion

        #region Private Methods
        private void Read()
        {
            StreamReader reader = new StreamReader(client.GetStream());
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    Message message;
                    try
                    {
                        message = Message.Parse(line);
                    }
                    catch (ArgumentException)
                    {
                        // A line that is not a message is skipped.
                        continue;
                    }
                    if (MessageReceived != null)
                        MessageReceived(this, new MessageEventArgs(message, -1));
                }
            }
            catch (IOException) { }

            OnClientDisconnected();
        }

        private void OnClientDisconnected()
        {
            if (ClientDisconnected != null)
                ClientDisconnected(this, EventArgs.Empty);
        }
        #endregion

        #region Private Fields
        private string host;
        private int port = Properties.Settings.Default.ServerPort;
        private TcpClient client;
        private StreamWriter writer;
        #endregion
    }
}

using System;

namespace Monopolij.Remoting
{
    /// <summary>
    /// Carries the player index of a network client to event handlers.
    /// </summary>
    public class ClientEventArgs : EventArgs
    {
        private int client;

        public int Client
        {
            get
            {
                return client;
            }

            set
            {
                client = value;
            }
        }

        public ClientEventArgs(int client)
        {
            this.client = client;
        }
    }
}

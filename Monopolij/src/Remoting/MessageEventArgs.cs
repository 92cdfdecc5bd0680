using System;

namespace Monopolij.Remoting
{
    /// <summary>
    /// Carries a received message and the index of the player whose connection it came from.
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        private Message message;
        private int playerIndex;

        public Message Message
        {
            get
            {
                return message;
            }
        }

        public int PlayerIndex
        {
            get
            {
                return playerIndex;
            }
        }

        public MessageEventArgs(Message message, int playerIndex)
        {
            this.message = message;
            this.playerIndex = playerIndex;
        }
    }
}

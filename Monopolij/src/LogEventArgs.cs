using System;

namespace Monopolij
{
    /// <summary>
    /// Carries a log line to event handlers; the setter lets a handler replace it.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        private string message;

        public string Message
        {
            get
            {
                return message;
            }

            set
            {
                message = value;
            }
        }

        public LogEventArgs(string message)
        {
            this.message = message;
        }
    }
}

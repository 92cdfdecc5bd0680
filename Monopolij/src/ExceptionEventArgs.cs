/*
 * Event data wrapping one exception, which can also be replaced through its setter.
 */
using System;

namespace Monopolij
{
    public class ExceptionEventArgs : EventArgs
    {
        private Exception exception;

        public Exception Exception
        {
            get
            {
                return exception;
            }

            set
            {
                exception = value;
            }
        }

        /// <summary>
        /// Null is stored as given; no check is made.
        /// </summary>
        public ExceptionEventArgs(Exception exception)
        {
            this.exception = exception;
        }
    }
}

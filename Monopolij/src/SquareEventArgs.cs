using System;

namespace Monopolij
{
    /// <summary>
    /// Carries the clicked square to event handlers; the setter lets a handler replace it.
    /// </summary>
    public class SquareEventArgs : EventArgs
    {
        private Square square;

        public Square Square
        {
            get
            {
                return square;
            }

            set
            {
                square = value;
            }
        }

        public SquareEventArgs(Square square)
        {
            this.square = square;
        }
    }
}

/*
 * Mutable implementation of IOffer in which each side, numbered 1 and 2, has a player, funds, a
 * jail value and a list of square indices, all settable. Values are plain stored fields with no
 * validation.
 */
using System.Collections.Generic;

namespace Monopolij
{
    public class Offer : IOffer
    {
        private int player1, player2, funds1, funds2, jail1, jail2;
        /// <summary>
        /// Both lists start empty, so they are non-null unless a setter assigns null.
        /// </summary>
        private List<int> squares1 = new List<int>(), squares2 = new List<int>();

        public int Player1
        {
            get { return player1; }
            set { player1 = value; }
        }

        public int Player2
        {
            get { return player2; }
            set { player2 = value; }
        }

        public int Funds1
        {
            get { return funds1; }
            set { funds1 = value; }
        }

        public int Funds2
        {
            get { return funds2; }
            set { funds2 = value; }
        }

        public int Jail1
        {
            get { return jail1; }
            set { jail1 = value; }
        }

        public int Jail2
        {
            get { return jail2; }
            set { jail2 = value; }
        }

        public List<int> Squares1
        {
            // Returns the stored list itself, so adding to it changes this offer.
            get { return squares1; }
            set { squares1 = value; }
        }

        public List<int> Squares2
        {
            get { return squares2; }
            set { squares2 = value; }
        }
    }
}

/*
 * Event data carrying one player, which the setter can swap after construction.
 */
using System;

namespace Monopolij
{
    public class PlayerEventArgs : EventArgs
    {
        private Player player;

        public Player Player
        {
            get
            {
                return player;
            }

            set
            {
                player = value;
            }
        }

        public PlayerEventArgs(Player player)
        {
            // Stores the reference itself, so handlers see the same Player object.
            this.player = player;
        }
    }
}

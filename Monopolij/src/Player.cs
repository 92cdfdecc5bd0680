/*
 * Per-player state: name, money total, debt, board position, avatar image, jail countdown,
 * jail-free cards and an active flag. Jail works as a countdown that GoToJail starts and
 * DoJailTime runs down, and InJail only tests whether it is above zero. The avatar image is loaded
 * from Utility only when AvatarIndex changes.
 */
using System;
using System.Drawing;

namespace Monopolij
{
    public class Player
    {
        private const int DefaultJailTime = 3;
        /// <summary>
        /// avatarIndex starts at -1 so that the first assignment of any valid index loads an image.
        /// </summary>
        private int avatarIndex = -1, debt, squareIndex, total;
        private bool active = true;
        private Image avatar;
        private string name;
        private int jailTime = 0, jailFreeCards = 0;
        private bool netPlayer;
        private int index;

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public int AvatarIndex
        {
            get
            {
                return avatarIndex;
            }

            set
            {
                // only change the image if the avatar index is different
                if (avatarIndex != value)
                {
                    avatarIndex = value;
                    avatar = Utility.GetAvatar(avatarIndex);
                }
            }
        }

        public bool Active
        {
            get
            {
                return active;
            }

            set
            {
                // Deactivation is one-way: setting true always throws, even on a player that is
                // still active.
                if (value) throw new InvalidOperationException("An inactive player cannot be made active.");
                active = value;
            }
        }

        public bool NetPlayer
        {
            get { return netPlayer; }
            set { netPlayer = value; }
        }

        public int Debt
        {
            get { return debt; }
            set { debt = value; }
        }

        public int SquareIndex
        {
            get { return squareIndex; }
            set { squareIndex = value; }
        }

        public bool InJail
        {
            get { return jailTime > 0; }
        }

        public int JailTime
        {
            get { return jailTime; }
        }

        public int Total
        {
            get { return total; }
            set { total = value; }
        }

        public Image Avatar
        {
            get { return avatar; }
        }

        public string PlayerName
        {
            get { return name; }
            set { name = value; }
        }

        public int JailFreeCards
        {
            get { return jailFreeCards; }
            set { jailFreeCards = value; }
        }

        /// <summary>
        /// Leaves avatar null, avatarIndex at -1, and total, index and debt at zero.
        /// </summary>
        public Player(string name, bool netPlayer)
        {
            this.name = name;
            this.netPlayer = netPlayer;
        }

        public Player(int index, string name, bool netPlayer, int avatarIndex) : this(name, netPlayer)
        {
            this.index = index;
            this.AvatarIndex = avatarIndex;
        }

        /// <summary>
        /// netPlayer and index stay at their defaults, false and zero.
        /// </summary>
        public Player(string name, int money, int avatarIndex)
        {
            this.AvatarIndex = avatarIndex;
            total = money;
            this.name = name;
        }

        /// <summary>
        /// After this, three calls to DoJailTime(false) take the count 3, 2, 1, 0, at which point
        /// InJail becomes false.
        /// </summary>
        public void GoToJail()
        {
            jailTime = DefaultJailTime;
        }

        public void DoJailTime(bool all)
        {
            // Passing true releases at once; the decrement has no floor, so calling with false at
            // zero gives -1, which InJail still treats as free.
            jailTime = all ? 0 : jailTime - 1;
        }

        public void AddJailFreeCard()
        {
            jailFreeCards++;
        }

        public void RemoveJailFreeCard()
        {
            jailFreeCards--;
        }

        public override string ToString()
        {
            return name;
        }
    }
}

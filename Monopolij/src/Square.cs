using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Monopolij
{
	/// <summary>
	/// Base of every board square. It tracks which of up to four players stand on it, and the game
	/// keeps these flags in step with each player's SquareIndex.
	/// </summary>
	public abstract class Square
	{
		#region Private Members

		/// <summary>
		/// Indicates if the square is selected.
		/// </summary>
		protected bool selected;
		/// <summary>
		/// Contains the number of the square.
		/// </summary>
		protected int squareIndex;
        /// <summary>
        /// The direction the square is oriented to.
        /// </summary>
        protected Direction squareDirection;
		/// <summary>
		/// The name of the square.
		/// </summary>
		protected string squareName;
		/// <summary>
		/// Indicates if the square has a logo.
		/// </summary>
		private bool hasLogo;
		/// <summary>
		/// The players that are on this square.
		/// </summary>
		private List<int> playerIndicators = new List<int>();
		/// <summary>
		/// Determines whether a player is present on the square.
		/// </summary>
		protected bool[] players = new bool[4];
		/// <summary>
		/// Holds the coordinates of the square.
		/// </summary>
		private RectangleF bounds;

		#endregion

		#region Public Properties

		public bool HasLogo
		{
			get { return hasLogo; }
			set { hasLogo = value; }
		}

		public RectangleF Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}

        /// <summary>
		/// Determines the index of the square.
		/// </summary>
		public int Index
		{
			get { return squareIndex; }
			// Setting the index also recomputes Direction, which is why the constructor assigns
			// through this property and not the field.
			set
			{
				squareIndex = value;
                SetDirection();
			}
		}

		/// <summary>
		/// The name of the square.
		/// </summary>
		public string Name
		{
			get { return squareName; }
		}

		/// <summary>
		/// Determines whether a square is selected.
		/// </summary>
		public bool Selected
		{
			get { return selected; }
			set { selected = value; }
		}

		/// <summary>
		/// Determines whether a player is present on the square.
		/// </summary>
		public bool this[int player]
		{
			// player must be 0 to 3. The flags array has four slots, and any other index throws
			// IndexOutOfRangeException.
			get { return players[player]; }
			set { players[player] = value; }
		}

        /// <summary>
        /// Returns the direction the square is oriented to.
        /// </summary>
        public Direction Direction
        {
            get { return squareDirection; }
        }

		#endregion

        #region Private Methods

        /// <summary>
        /// Detemines the direction of the square.
        /// </summary>
        protected void SetDirection()
        {
            // Ten squares per side: 0-9 Bottom, 10-19 Left and 20-29 Top. Everything from 30 up,
            // including indexes past 39, is Right, and negative indexes fall into Bottom.
            if (squareIndex < 10)
                squareDirection = Direction.Bottom;
            else if (squareIndex < 20)
                squareDirection = Direction.Left;
            else if (squareIndex < 30)
                squareDirection = Direction.Top;
            else
                squareDirection = Direction.Right;
        }

        #endregion

		#region Public Constructor
		/// <summary>
		/// Constructs an instance of a class that is derived from <see cref="Square"/>.
		/// </summary>
		/// <param name="index">The index of the square on the board.</param>
		/// <param name="name">The name of the square.</param>
		protected Square(int index, string name)
		{
			// Set the global board index.
			Index = index;

			// Set the name of the square.
			squareName = name;

			// Set the default state.
			selected = false;
		}
		#endregion

		#region Square Methods
		#region Public Methods
        /// <summary>
        /// Selects this instance of <see cref="Square"/>.
        /// </summary>
        public virtual void SelectSquare()
        {
            Selected = true;
        }

        /// <summary>
        /// Gets the name of this instance of <see cref="Square"/>.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
		#endregion

		#endregion
	}
}

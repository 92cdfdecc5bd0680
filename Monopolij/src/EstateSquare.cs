using System.Drawing;

namespace Monopolij
{
	/// <summary>
	/// A square that can be owned and mortgaged. Owner holds a player index, or -1 while the bank
	/// holds it.
	/// </summary>
	public abstract class EstateSquare : Square
	{
		#region Protected Members
		/// <summary>
		/// Indicates the owner of the square. -1 indicates unowned.
		/// </summary>
		protected int owner = -1;
		/// <summary>
		/// Indicates the background color of the square.
		/// </summary>
		protected Color squareColor;
		/// <summary>
		/// Indicates if the square is mortgaged.
		/// </summary>
		protected bool mortgaged;
		/// <summary>
		/// The selling price of the square.
		/// </summary>
		protected int price;
		/// <summary>
		/// The mortgage price of the square.
		/// </summary>
		protected int mortgagePrice;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the owner of the square. -1 indicates that the square is unowned.
		/// </summary>
		public int Owner
		{
			get { return owner; }
			// There is no range check here; Game compares this value with player indexes and
			// treats -1 as unowned.
			set { owner = value; }
		}

		/// <summary>
		/// Gets or sets the background color of the square.
		/// </summary>
		public Color Color
		{
			get { return squareColor; }
			set { squareColor = value; }
		}

		/// <summary>
		/// Gets or sets a value that indicates if this instance of <see cref="Square"/> is mortgaged.
		/// </summary>
		public bool Mortgaged
		{
			get { return mortgaged; }
			set { mortgaged = value; }
		}

		/// <summary>
		/// Gets the selling price of the square.
		/// </summary>
		public int Price
		{
			get { return price; }
		}

		/// <summary>
		/// Gets the mortgage price of the square.
		/// </summary>
		public int MortgagePrice
		{
			get { return mortgagePrice; }
		}

		#endregion

		#region Internal Constructor

		/// <summary>
		/// Creates an instance of <see cref="EstateSquare"/>
		/// </summary>
		/// <param name="index">The index of the square on the board.</param>
		/// <param name="name">The name of the square.</param>
		protected EstateSquare(int index, string name) : base(index, name) { }
		#endregion

		#region Square Methods

		/// <summary>
		/// Gets the name and the price of this instance of <see cref="Square"/>.
		/// </summary>
		public override string ToString()
		{
			// For example, a square priced 200 prints its name followed by " ($200)".
			return Name + " ($" + Price + ")";
		}
		#endregion
	}
}

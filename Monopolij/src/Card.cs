using System;
using System.Linq;

namespace Monopolij
{
	/// <summary>
	/// A Chance or Community Chest card: the action Game.HandleCards runs, the text it logs, and
	/// the amounts it reads as [0], plus [1] for PayPerRealEstate.
	/// </summary>
	public class Card
	{
		private string text;
		private CardActions action;
		private int?[] args;

		/// <summary>
		/// Gets the Action of a card.
		/// </summary>
		public CardActions Action { get { return action; } }
		/// <summary>
		/// Gets the Text of a card.
		/// </summary>
		public string Text { get { return text; } }
		/// <summary>
		/// Gets the argument from a card.
		/// </summary>
		public int? this[int index] { get { return args[index]; } }

		/// <summary>
		/// Constructs a new instance of <see cref="Card"/>.
		/// </summary>
		/// <param name="action">The action of the card</param>
		/// <param name="text">The text of the card</param>
		/// <param name="args">Arguments to be used by the action</param>
		public Card(CardActions action, string text, params int?[] args)
		{
			this.text = text;
			this.action = action;
			// Stored as given. Reading past the supplied arguments throws, and a null entry throws
			// when Game casts it to int.
			this.args = args;
		}

		/// <summary>
		/// Constructs a card from the board data. action must match a CardActions name exactly.
		/// data is a comma-separated list of integers, e.g. "50,10" gives arguments {50, 10}, which
		/// are formatted into text. With no data, text keeps any braces literally.
		/// </summary>
		public Card(string text, string action, string data)
		{
			this.action = (CardActions)Enum.Parse(typeof(CardActions), action);
			this.text = text;
			this.args = new int?[0];

			if (data != "")
			{
				// Each part goes through int.Parse, so a non-numeric part throws FormatException.
				object[] parameters = Utility.ConvertToObjectArray(data.Split(','));
				this.text = String.Format(text, parameters);
				this.args = Array.ConvertAll(parameters, p => (int?)p);
			}
		}
	}
}

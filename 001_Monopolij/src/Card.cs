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
	}
}

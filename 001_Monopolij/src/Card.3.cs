using System;

namespace Monopolij
{
    public class Card
    {
        protected string textData;
        protected CardActions action;
        protected object[] parameters;

        public CardActions Action
        {
            get
            {
                return action;
            }
        }

        public string Text
        {
            get
            {
                return textData;
            }
        }

        /// <summary>
        /// Returns the raw argument at that position; an index outside the argument list throws
        /// IndexOutOfRangeException.
        /// </summary>
        public object this[int param]
        {
            get
            {
                return parameters[param];
            }
        }

        /// <summary>
        /// Formats text with args only when some are given, so a text without arguments keeps any
        /// braces literally. The arguments are kept for the indexer.
        /// </summary>
        public Card(string text, CardActions action, params object[] args)
        {
            this.action = action;

            if (args.Length > 0)
            {
                textData = String.Format(text, args);
            }
            else
            {
                textData = text;
            }

            parameters = args;
        }

        /// <summary>
        /// action must match a CardActions name exactly. data is a comma-separated list of
        /// integers, e.g. "50,10" gives parameters {50, 10}.
        /// </summary>
        public Card(string text, string action, string data)
        {
            this.action = (CardActions)Enum.Parse(typeof(CardActions), action);

            if (data != "")
            {
                // Each part goes through int.Parse, so a non-numeric part throws FormatException.
                parameters = Utility.ConvertToObjectArray(data.Split(','));

                if (parameters.Length > 0)
                {
                    textData = String.Format(text, parameters);
                }
            }
            else
            {
                textData = text;
            }
        }
    }
}

/*
 * Board square holding an ActionTypes value, parsed once from text and then read-only.
 */
using System;

namespace Monopolij
{
    public class ActionSquare : Square
    {
        protected ActionTypes action;

        public ActionTypes SquareAction
        {
            get
            {
                return action;
            }
        }

        public ActionSquare(int index, string name, string act) : base(index, name)
        {
            // Case-sensitive; a name outside ActionTypes throws ArgumentException.
            this.action = (ActionTypes)Enum.Parse(typeof(ActionTypes), act);
        }
    }
}

/*
 * Kinds of action a square can trigger, with None for squares without one.
 */
namespace Monopolij
{
    public enum ActionTypes
    {
        None,
        Chest,
        IncomeTax,
        Chance,
        Parking,
        GoToJail,
        LuxaryTax
    }
}

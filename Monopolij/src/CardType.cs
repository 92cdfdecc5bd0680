/*
 * Two kinds of card, Chance and Chest.
 */
namespace Monopolij
{
    public enum CardType
    {
        Chance,
        Chest
    }
}

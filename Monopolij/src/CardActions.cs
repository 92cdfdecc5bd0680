/*
 * Effects a card can have: movement, jail, jail-free cards, and collecting or paying money.
 */
namespace Monopolij
{
    public enum CardActions
    {
        Advance,
        AdvanceToRailroad,
        AdvanceToUtility,
        GoToJail,
        GoBack,
        JailFreeCard,
        Collect,
        CollectEachPlayer,
        Pay,
        PayEachPlayer,
        PayPerRealEstate
    }
}

/*
 * Kinds of message exchanged for remote play, covering players, avatars, turns, debts, buying and
 * selling, forfeits, trade offers and transfers, plus None.
 */
namespace Monopolij.Remoting {
    public enum MessageType {
        Player,
        PlayerNumber,
        ReplaceAvatar,
        Roll,
        FinishTurn,
        PayDebt,
        Buy,
        Sell,
        ForfeitSelf,
        Forfeit,
        OfferStart,
        OfferEnd,
        OfferAccept,
        OfferDecline,
        GiveLot,
        ReceiveLot,
        TransferFunds,
        TransferJailCard,
        None
    }
}

/*
 * Read-only view of a two-sided trade: for each side, a player number, funds, a jail value and
 * square indices.
 */
namespace Monopolij {
    using System.Collections.Generic;

    internal interface IOffer {
        int Funds1 { get; }
        int Funds2 { get; }
        int Jail1 { get; }
        int Jail2 { get; }
        int Player1 { get; }
        int Player2 { get; }
        List<int> Squares1 { get; }
        List<int> Squares2 { get; }
    }
}

/*
 * Three states for a roll: Roll, FinishMove or PayDebt.
 */
namespace Monopolij
{
    public enum RollStatus
    {
        Roll, FinishMove, PayDebt
    }
}

/*
 * Four sides, in the order Bottom, Left, Top, Right.
 */
namespace Monopolij
{
    public enum Direction
    {
        Bottom,
        Left,
        Top,
        Right
    }
}

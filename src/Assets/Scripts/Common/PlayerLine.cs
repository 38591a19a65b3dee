/*
 * The three lines, left to right, that a player can be on.
 */
namespace Assets.Scripts.Common
{
    public enum PlayerLine
    {
        Left,
        Middle,
        Right
    }
}

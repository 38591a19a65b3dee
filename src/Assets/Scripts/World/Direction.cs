/*
 * How a road block runs: straight, turning between forward and sideways, rising, or the finish.
 */
namespace Assets.Scripts.World
{
    public enum Direction
    {
        Forward,
        ForwardToLeft,
        ForwardToRight,
        LeftHorizontal,
        RightHorizontal,
        LeftToForward,
        RightToForward,
        Finish,
        ForwardUp,
        LeftUp,
        RightUp
    }
}

/*
 * Maps a track Direction to the unit vector it leads along in world space: +z for kinds that lead
 * forward, +x for right, -x for left, and +z for any other kind, climbs included.
 */
using UnityEngine;

namespace Assets.Scripts.World
{
    public static class Extensions
    {
        public static Direction Direction;

        public static Vector3 GetForward(this Direction direction)
        {
            switch (direction)
            {
                case Direction.Forward:
                case Direction.LeftToForward:
                case Direction.RightToForward:
                    return new Vector3(0, 0, 1);

                case Direction.ForwardToRight:
                case Direction.RightHorizontal:
                    return new Vector3(1, 0, 0);

                case Direction.ForwardToLeft:
                case Direction.LeftHorizontal:
                    return new Vector3(-1, 0, 0);
                
                default:
                    return new Vector3(0,0,1);
            }
        }
    }
}

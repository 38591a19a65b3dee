using System;
using System.Linq;
using Assets.Scripts.Common;
using Assets.Scripts.Player;
using Assets.Scripts.World;
using Runner.Host;
using UnityEngine;

namespace Runner.Tests
{
    /// <summary>Plays Game2 as a player would: swipes, taps and waits, reading the road from the scene.</summary>
    public static class Pilot
    {
        public static PlayerController Runner
        {
            get { return Engine.SceneObjects().First(o => o.tag == ItemTags.Player).GetComponent<PlayerController>(); }
        }

        public static Vector3 Position { get { return Runner.transform.position; } }

        /// <summary>Seeds the random numbers so that the next Game2 lays a road that fits.</summary>
        public static void SeedRoad(Func<System.Collections.Generic.List<Direction>, bool> fits)
        {
            for (int seed = 0; ; seed++)
            {
                UnityEngine.Random.InitState(seed);
                if (!fits(new WayCreator().Generate(10))) continue;
                UnityEngine.Random.InitState(seed);
                return;
            }
        }

        /// <summary>Runs frames until done holds or the time is up; at each junction it turns the
        /// way the road goes once the runner has reached the right-hand lane's trigger. With dodge,
        /// on a road along z, it jumps a low obstacle and slides under a high one 3 units ahead in its lane.</summary>
        public static bool RunUntil(GameHost host, Func<bool> done, float seconds, bool turn = true, bool dodge = false)
        {
            float dodged = float.MinValue;
            for (float t = 0; t < seconds; t += GameHost.Step)
            {
                if (done()) return true;
                var runner = Runner;
                var p = runner.transform.position;
                var obstacle = Engine.SceneObjects().Where(o => dodge && o.tag == ItemTags.EnemytItem && o.activeInHierarchy)
                    .Select(o => (Bounds?)o.GetComponent<Collider>().bounds)
                    .FirstOrDefault(b => b.Value.center.z - p.z > 0 && b.Value.center.z - p.z < 3 && b.Value.center.z != dodged
                        && b.Value.min.x < p.x + 0.5f && b.Value.max.x > p.x - 0.5f);
                if (obstacle.HasValue)
                {
                    dodged = obstacle.Value.center.z;
                    host.Swipe(obstacle.Value.min.y > 0.5f ? "down" : "up");
                }
                else if (turn && runner._line != null && runner._rotateLine == PlayerLine.Right)
                {
                    var direction = runner._line.transform.parent.parent.GetComponent<BlockController>().Direction;
                    host.Swipe(direction == Direction.ForwardToRight || direction == Direction.LeftToForward ? "right" : "left");
                }
                else
                {
                    host.Frame();
                }
            }
            return done();
        }
    }
}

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
        /// way the road goes once the runner has reached the right-hand lane's trigger.</summary>
        public static bool RunUntil(GameHost host, Func<bool> done, float seconds, bool turn = true)
        {
            for (float t = 0; t < seconds; t += GameHost.Step)
            {
                if (done()) return true;
                var runner = Runner;
                if (turn && runner._line != null && runner._rotateLine == PlayerLine.Right)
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

/*
 * Loads game scenes through the test host and checks both the levels they build and how those
 * levels play. Each test starts with Fresh.Host and may set GameManager.instance settings or score
 * before Engine.LoadLevel. It then advances one frame so the generated objects exist before
 * Engine.SceneObjects is searched. The Way and Hexagon tests check generated roads, while the
 * landscape test checks fixed placements and then plays the level with Pilot.RunUntil. The
 * remaining tests cover the hero, small visual effects and the Singleton lookup.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Common;
using Assets.Scripts.World;
using UnityEngine;
using UnityGameApp;
using Xunit;

namespace Runner.Tests
{
    public class LevelTests
    {
        /// <summary>
        /// Matches on the name prefix, so "GoldCoin" also finds clones named "GoldCoin(Clone)".
        /// </summary>
        private static GameObject[] Named(string prefix)
        {
            return Engine.SceneObjects().Where(o => o.name.StartsWith(prefix)).ToArray();
        }

        /// <summary>
        /// Easy at level 1 expects a 35-block road with no barriers. Normal at level 13 expects 90
        /// blocks, and barriers may sit only on blocks numbered 10 or higher.
        /// </summary>
        [Theory]
        [InlineData(Difficulties.Easy, 1, 35)]
        [InlineData(Difficulties.Normal, 13, 90)]
        public void Way_lays_a_climbing_road_with_coins_barriers_past_block_ten_and_a_finish(Difficulties difficulty, int level, int length)
        {
            var host = Fresh.Host("Start");
            // Difficulty and level are set on the running Start host before Way loads, because the
            // road is laid when the level loads.
            GameManager.instance.Settings.Difficulty = difficulty;
            GameManager.instance.Score.Level = level;
            // The seed is fixed just before loading so every run generates the same road.
            Random.InitState(3);
            Engine.LoadLevel("Way");
            host.Frame();

            // Only root objects with a BlockController count, which keeps nested children out of
            // the tally. The test relies on the finish being the last such object in scene order.
            var blocks = Engine.SceneObjects().Where(o => o.transform.parent == null && o.GetComponent<BlockController>() != null).ToList();
            var finish = blocks.Last();
            var road = blocks.Take(blocks.Count - 1).ToList();
            Assert.Equal(length, road.Count);
            Assert.Equal("Finish", finish.name);
            Assert.Equal(road.Last().GetComponent<BlockController>().Direction, finish.GetComponent<BlockController>().Direction);
            // At least one block above y 0.9 shows that the road climbs.
            Assert.Contains(road, b => b.transform.position.y > 0.9f);
            // Each non-"Up_" block contributes its height divided by 0.914 and truncated. For
            // example, y 1.828 gives 2.001, which becomes 2. The extra 0.001 keeps a float result
            // just under a whole number from truncating one step too low.
            Assert.Equal(road.Where(b => !b.name.Contains("Up_")).Sum(b => (int)(b.transform.position.y / 0.914f + 0.001f)), Named("StepBlock").Length);
            Assert.All(road.Where(b => b.name.StartsWith("Forward_")), b => Assert.Equal("RoadGreen", b.transform.Find("RoadQuard").GetComponent<Renderer>().sharedMaterial.name));

            var forward = new[] { Direction.Forward, Direction.LeftToForward, Direction.RightToForward };
            // Only blocks heading forward are counted, with gold children worth 2 and silver worth
            // 1. A block holding one gold and two silver coins adds 4, and the sum must equal
            // CurrentLevelMaxPoint.
            var points = road.Where(b => forward.Contains(b.GetComponent<BlockController>().Direction))
                .Sum(b => Enumerable.Range(0, b.transform.childCount).Select(i => b.transform.GetChild(i).name).Sum(n => n == "GoldCoin(Clone)" ? 2 : n == "SilverCoin(Clone)" ? 1 : 0));
            Assert.Equal(points, GameManager.instance.Score.CurrentLevelMaxPoint);
            // The second '_'-separated part of each barrier's parent name is parsed as the block
            // index, so a parent named "Forward_12" gives 12.
            var barriers = Named("Barrier").Select(b => int.Parse(b.transform.parent.name.Split('_')[1])).ToList();
            if (difficulty == Difficulties.Easy) Assert.Empty(barriers);
            else Assert.True(barriers.Count > 0 && barriers.All(i => i >= 10));
        }

        /// <summary>
        /// Water is the one landscape expected to have no Land scenery.
        /// </summary>
        [Theory]
        [InlineData("Desert", true)]
        [InlineData("Forest", true)]
        [InlineData("Snow", true)]
        [InlineData("Vulcano", true)]
        [InlineData("Water", false)]
        public void A_landscape_level_is_laid_out_and_played_to_its_finish(string scene, bool scenery)
        {
            var host = Fresh.Host(scene);

            Assert.Equal(54, Named("Road").Length);
            Assert.Equal(55, Named("GoldCoin").Length + Named("SilverCoin").Length);
            Assert.Equal(2 * Named("GoldCoin").Length + Named("SilverCoin").Length, GameManager.instance.Score.CurrentLevelMaxPoint);
            var lives = Named("LiveItem").Select(l => l.transform.position.z).ToList();
            // The three life items must fall in windows along z. The first sits between 10 and
            // about 36.67, the second between 55 and about 73.33, and the third at about 91.67 or
            // beyond.
            Assert.True(lives[0] >= 10 && lives[0] <= 110 / 3f && lives[1] >= 55 && lives[1] <= 220 / 3f && lives[2] >= 550 / 6f);
            // Fourteen barriers are expected in order at z = 10, 17.5, 25 and so on up to 107.5.
            Assert.Equal(Enumerable.Range(0, 14).Select(i => 10 + 7.5f * i), Named("Barrier").Select(b => b.transform.position.z));
            Assert.Equal(112, GameObject.FindGameObjectsWithTag(ItemTags.Finish).Single().transform.position.z);
            var land = Named("Land");
            Assert.Equal(scenery, land.Length > 0);
            // Scenery must sit at least 2 units to either side of x = 0 and carry a
            // RoadBlockController.
            Assert.All(land, l => Assert.True(Mathf.Abs(l.transform.position.x) >= 2 && l.GetComponent<RoadBlockController>() != null));

            host.Click("StartButton");
            host.Swipe("right");
            // Runs for at most 15 seconds without turning but dodging obstacles, and the runner
            // must reach EndLevel without losing a life.
            Assert.True(Pilot.RunUntil(host, () => GameManager.instance.State == GameState.EndLevel, 15, false, true));
            Assert.Equal(3, GameManager.instance.Score.Live);
            // UnityEngine objects compare equal to null once destroyed, so this requires scenery
            // behind z 100 to have been removed during the run.
            Assert.All(land.Where(l => l.transform.position.z < 100), l => Assert.True(l == null));
        }

        [Fact]
        public void Hexagon_lays_thirty_pieces_with_coins_by_the_settings_and_a_finish()
        {
            var host = Fresh.Host("Start");
            // Silver at 0 and gold at 100 means any coin that is laid must be gold.
            GameManager.instance.Settings.SilverCoinsProbability = new ProbabilityRange(0, 0);
            GameManager.instance.Settings.GoldCoinProbability = new ProbabilityRange(100, 100);
            Engine.LoadLevel("Hexagon");
            host.Frame();

            // Pieces whose names carry a '_' suffix must number exactly 0 to 29, in scene order.
            Assert.Equal(Enumerable.Range(0, 30), Engine.SceneObjects().Where(o => o.GetComponent<BlockController>() != null && o.name.Contains("_")).Select(o => int.Parse(o.name.Split('_')[1])));
            Assert.Empty(Named("SilverCoin"));
            Assert.InRange(Named("GoldCoin").Length, 30, 120);
            var finish = Named("Finish").Single();
            // The finish's yaw is rounded before comparing, because float Euler angles may not
            // land exactly on 0, 90 or 270.
            Assert.Contains(Mathf.Round(finish.transform.eulerAngles.y), new[] { 0f, 90f, 270f });
        }

        [Fact]
        public void Hero_runs_on_tap_is_pushed_by_swipes_and_meets_point_and_enemy_items()
        {
            var host = Fresh.Host("Hero");
            var hero = Engine.SceneObjects().Single(o => o.name == "Hero");
            // The first tap starts the run and the second stops forward motion, so taps toggle
            // running.
            host.Tap();
            host.Wait(0.5f);
            Assert.True(hero.GetComponent<Rigidbody>().velocity.z > 0);
            host.Tap();
            Assert.Equal(0, hero.GetComponent<Rigidbody>().velocity.z);

            // Advances up to 500 frames while all 3 lives remain, tapping again whenever the hero
            // stops. The test expects 2 points to be gained and one life to be lost.
            for (int i = 0; i < 500 && GameManager.instance.Score.Live == 3; i++)
            {
                if (hero.GetComponent<Rigidbody>().velocity.z == 0) host.Tap();
                host.Frame();
            }
            Assert.Equal(2, GameManager.instance.Score.Points);
            Assert.Equal(2, GameManager.instance.Score.Live);
            Assert.Empty(Named("PointItem"));

            host.Swipe("right");
            host.Wait(0.5f);
            Assert.True(hero.transform.position.x > 0.1f);
        }

        [Fact]
        public void Small_effects_pin_axes_pulse_red_and_cameras_follow()
        {
            var host = Fresh.Host("Hero");
            var hero = Named("Hero").Single().transform;
            var camera = Named("FollowCamera").Single();
            // The offset is taken before moving, and the follow camera must keep it exactly after
            // half a second of running.
            var offset = camera.transform.position - hero.position;
            host.Tap();
            host.Wait(0.5f);
            Assert.Equal(offset, camera.transform.position - hero.position);

            var bob = Named("Bobbing").Single().transform;
            host.Swipe("up");
            host.Wait(0.2f);
            Assert.True(hero.position.y > 0.5f);
            // The bobbing object is expected at x 2, y 1 and 4 units ahead of the hero in z.
            Assert.Equal(new Vector3(2, 1, hero.position.z + 4), bob.position);

            var pulse = Named("Pulse").First().GetComponent<Renderer>().material;
            var shared = Named("PulseAll").Single().GetComponent<MaterialController>().Material;
            // Samples the red channel over 300 frames. The peak must be between 3 and 3.03, the
            // minimum at least 0.47, and the last sample below the peak, so the pulse rises and
            // falls back.
            var reds = Enumerable.Range(0, 300).Select(i => { host.Frame(); return pulse.color.r; }).ToList();
            Assert.InRange(reds.Max(), 3, 3.03f);
            Assert.True(reds.Last() < reds.Max() && reds.Min() >= 0.47f);
            // The shared material from PulseAll must track the per-object pulse to 3 decimal
            // places.
            Assert.Equal(pulse.color.r, shared.color.r, 3);

            // With the hero turned to a yaw of 90, TurnRight must put the camera 6 units toward -x
            // at the hero's z.
            hero.rotation = Quaternion.Euler(0, 90, 0);
            camera.GetComponent<Assets.Scripts.Player.FollowCameraController>().TurnRight();
            Assert.Equal(hero.position.x - 6, camera.transform.position.x, 3);
            Assert.Equal(hero.position.z, camera.transform.position.z, 3);
        }

        [Fact]
        public void Singleton_finds_the_scene_instance_or_logs_that_there_is_none()
        {
            Fresh.Host("Hero");
            Assert.Same(Named("Hero").Single().GetComponent<HeroController>(), Singleton<HeroController>.Instance);
            // Asking for a type with no scene instance returns null and logs an error report.
            Assert.Null(Singleton<Assets.Scripts.Common.WorldManager>.Instance);
            Assert.Contains(Engine.Reports, r => r.StartsWith("error: An instance of Assets.Scripts.Common.WorldManager is needed"));
        }
    }
}

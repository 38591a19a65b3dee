/*
 * Checks game pieces without playing a level: hosts started on the Start scene load settings from
 * a data folder, and the road generator, tile pool and block coins are checked on their own. Two
 * hosts given the same folder show that what one run stores, the next reads back.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Common;
using Assets.Scripts.World;
using UnityEngine;
using Xunit;

namespace Runner.Tests
{
    public class BuildTests
    {
        [Fact]
        public void Loader_makes_one_of_each_manager_across_loads_and_loads_the_stored_settings()
        {
            var data = Fresh.Folder();
            Fresh.Host("Start", data);
            // These are written into the shared folder at once, so the second host, which loads
            // after them, starts with level 5 and Hard.
            PlayerPrefs.SetInt("MaxLevel", 5);
            PlayerPrefs.SetString("Difficulty", "Hard");

            var host = Fresh.Host("Start", data);
            host.Click("MenuButton");

            Assert.Equal("Settings", Engine.LoadedScene);
            // After the move to Settings, exactly one GameManager object and one
            // SoundManagerController object must exist.
            Assert.Single(Engine.SceneObjects(), o => o.GetComponent<GameManager>() != null);
            Assert.Single(Engine.SceneObjects(), o => o.GetComponent<SoundManagerController>() != null);
            Assert.Equal(Difficulties.Hard, GameManager.instance.Settings.Difficulty);
            Assert.Equal(5, GameManager.instance.Settings.MaxLevel);
        }

        [Fact]
        public void GameSettings_keep_the_unlocked_character_and_level_results_across_a_save_and_a_fresh_load()
        {
            var data = Fresh.Folder();
            Fresh.Host("Start", data);
            var settings = GameManager.instance.Settings;
            settings.PlayerType = PlayerTypes.Type2;
            settings.MaxLevel = 12;
            settings.UpdateLevelResult(1, 2);
            // The worse second result must not replace the first, so level 1 still has 2 stars
            // after the reload.
            settings.UpdateLevelResult(1, 1);
            settings.SaveSettings();

            Fresh.Host("Start", data);
            settings = GameManager.instance.Settings;

            Assert.Equal(PlayerTypes.Type2, settings.PlayerType);
            Assert.Equal(2, settings.GetStarCount(1));
            Assert.Equal(0, settings.GetStarCount(13));
            // The chosen Type2 counts as available after the reload, while Type3 does not.
            Assert.True(settings.CheckPlayerTypeAvaliable(PlayerTypes.Type2));
            Assert.False(settings.CheckPlayerTypeAvaliable(PlayerTypes.Type3));
        }

        [Fact]
        public void WayCreator_road_ends_in_a_finish_reached_going_forward()
        {
            var forward = new[] { Direction.Forward, Direction.LeftToForward, Direction.RightToForward };
            for (int seed = 0; seed < 30; seed++)
            {
                // Each seed fixes the road, so the same 30 roads are checked on every run.
                UnityEngine.Random.InitState(seed);
                var road = new WayCreator().Generate(10);

                Assert.Equal(Direction.Forward, road[0]);
                Assert.Equal(Direction.Finish, road.Last());
                Assert.Contains(road[road.Count - 2], forward);
                // Ten requested pieces come back as 11 or 12 entries, the last being the finish.
                Assert.InRange(road.Count, 11, 12);
            }
        }

        [Fact]
        public void PrefabPool_hands_a_removed_tile_back_instead_of_making_a_new_one()
        {
            Fresh.Host("Start");
            var prefab = Engine.Prefab(() => new GameObject("Tile"));
            prefab.transform.rotation = Quaternion.Euler(0, 90, 0);
            var pool = new PrefabPool();

            var first = pool.Add(prefab, new Vector3(0, 0, 10), 0, "Tile", false);
            Assert.False(first.activeSelf);
            // The pooled copy keeps the prefab's 90 degree turn about y.
            Assert.Equal(90, Mathf.Round(first.transform.localEulerAngles.y));
            pool.Remove(first);
            // After Remove, the same key "Tile" reuses the stored object, moved to z 110 and
            // switched on, while the key "Other" gets a new object.
            var again = pool.Add(prefab, new Vector3(0, 0, 110), 0, "Tile", true);
            var other = pool.Add(prefab, Vector3.zero, 0, "Other", true);

            Assert.Same(first, again);
            Assert.True(again.activeSelf);
            Assert.Equal(110, again.transform.position.z);
            Assert.NotSame(first, other);
        }

        [Fact]
        public void BlockController_lays_coins_along_the_travel_direction_and_DestroyChilds_removes_them()
        {
            var host = Fresh.Host("Start");
            var coin = Engine.Prefab(() => new GameObject("Coin"));
            var block = new GameObject("Block").AddComponent<BlockController>();
            block.Direction = Direction.RightHorizontal;
            block.LivePoint = new GameObject("LivePoint");
            block.LivePoint.transform.position = new Vector3(10, 0, 5);

            // With the block heading RightHorizontal from a live point at (10, 0, 5), the ten
            // coins stay on z 5, sit under the block and run in rising x past 10.
            block.CreateItems(coin, null);
            var coins = Engine.SceneObjects().Where(o => o.name == "Coin(Clone)").ToList();

            Assert.Equal(10, coins.Count);
            Assert.All(coins, c => Assert.Equal(5, c.transform.position.z));
            Assert.All(coins, c => Assert.Same(block.transform, c.transform.parent));
            var xs = coins.Select(c => c.transform.position.x).ToList();
            Assert.True(xs.First() > 10 && xs.SequenceEqual(xs.OrderBy(x => x)));

            block.DestroyChilds();
            // DestroyChilds takes effect only after a frame; the check relies on destroyed objects
            // comparing equal to null.
            host.Frame();
            Assert.All(coins, c => Assert.True(c == null));
        }
    }
}

/*
 * Plays levels through the host as a player would, by clicks, swipes, taps and waited time, and
 * checks score, lives, lanes and scene changes. Level builds the usual start: a fresh folder, a
 * stored difficulty, and a Game2 scene with StartButton clicked. Pilot picks the road with
 * SeedRoad and runs frames with RunUntil; the tests treat RunUntil's result as whether the
 * condition came true within the given seconds.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Common;
using Assets.Scripts.World;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Runner.Tests
{
    public class GameTests
    {
        private static GameManager Game { get { return GameManager.instance; } }

        private static Runner.Host.GameHost Level(Difficulties difficulty = Difficulties.Normal)
        {
            var data = Fresh.Folder();
            // Running Start first points PlayerPrefs at the new folder, so the difficulty stored
            // next is the one the Game2 host reads.
            Fresh.Host("Start", data);
            PlayerPrefs.SetString("Difficulty", difficulty.ToString());
            var host = Fresh.Host("Game2", data);
            host.Click("StartButton");
            return host;
        }

        [Fact]
        public void A_level_played_to_the_finish_stores_its_result_and_leads_to_the_next()
        {
            Pilot.SeedRoad(road => true);
            var host = Level();
            Assert.Equal(GameState.Running, Game.State);
            // The right swipe comes only once the runner is past z 45, and the level must then end
            // within 120 seconds.
            Pilot.RunUntil(host, () => Pilot.Position.z > 45, 5);
            host.Swipe("right");

            Assert.True(Pilot.RunUntil(host, () => Game.State == GameState.EndLevel, 120));
            Assert.True(Pilot.Runner.GetComponent<Animator>().GetBool("Dance"));
            Assert.True(Fresh.Shown("SkipButton") && !Fresh.Shown("ImageStar1") && Fresh.Shown("HighScoreText"));
            // Ten points out of a 110 maximum earn no star, yet the level still counts: high score
            // 10, level 2 unlocked, and the score reported to the normal leaderboard.
            Assert.Equal(110, Game.Score.CurrentLevelMaxPoint);
            Assert.Equal(0, Game.Settings.GetStarCount(1));
            Assert.Equal(10, Game.Settings.HighScore);
            Assert.Equal(2, Game.Settings.LastLevel);
            Assert.Equal(2, Game.Settings.MaxLevel);
            Assert.Contains("leaderboard: 10 reported to leaderboard_normal", Engine.Reports);

            Game.Settings.ShowHelp = false;
            host.Tap();
            // With help off, a tap on the end screen leaves the state at EndLevel; only SkipButton
            // moves on, through NextLevel to level 2 of Game2 after about 1.2 seconds.
            Assert.Equal(GameState.EndLevel, Game.State);
            host.Click("SkipButton");
            Assert.Equal("NextLevel", Engine.LoadedScene);
            host.Wait(1.2f);
            Assert.Equal("Game2", Engine.LoadedScene);
            Assert.Equal("2", Fresh.Find<Text>("LevelValueLabel").text);
        }

        [Fact]
        public void A_crash_costs_a_life_and_a_tap_after_a_second_respawns_behind_the_shield()
        {
            var host = Level();
            // A left swipe right after the start leads to a crash that drops the lives from 3 to 2
            // within 8 seconds.
            host.Swipe("left");
            Assert.True(Pilot.RunUntil(host, () => Game.Score.Live == 2, 8));
            Assert.True(Fresh.Shown("DeadText"));
            Assert.Contains("sound: Dead", Engine.Reports);

            // A tap within the first second after the crash is ignored; the tap after Wait(1)
            // respawns the runner in the middle lane at x 0 and z between 7 and 9, with the cover
            // effect shown.
            host.Tap();
            Assert.True(Fresh.Shown("DeadText"));
            host.Wait(1);
            host.Tap();

            Assert.False(Fresh.Shown("DeadText"));
            Assert.True(Fresh.Shown("CoverEffect"));
            Assert.Equal(PlayerLine.Middle, Pilot.Runner._currentLine);
            Assert.InRange(Pilot.Position.z, 7, 9);
            Assert.Equal(0, Pilot.Position.x);
        }

        [Fact]
        public void Running_off_the_road_three_times_ends_the_game()
        {
            // Only a road whose second piece turns right is taken.
            Pilot.SeedRoad(road => road[1] == Direction.ForwardToRight);
            var host = Level();
            // Each pass waits for the next lost life; on the last pass, loading GameOver also ends
            // the wait, and each respawn after a 1.1 second wait lands at z 146 to 148.
            for (int life = 2; life >= 0; life--)
            {
                Assert.True(Pilot.RunUntil(host, () => Game.Score.Live == life || Engine.LoadedScene == "GameOver", 15, false));
                if (life == 0) break;
                host.Wait(1.1f);
                host.Tap();
                Assert.InRange(Pilot.Position.z, 146, 148);
            }
            host.Frame();
            Assert.Equal("GameOver", Engine.LoadedScene);
        }

        [Fact]
        public void Swiping_at_a_junction_turns_onto_the_side_road()
        {
            Pilot.SeedRoad(road => road[1] == Direction.ForwardToRight);
            var host = Level();
            Assert.True(Pilot.RunUntil(host, () => Pilot.Position.x > 20, 15));

            // After the turn the runner faces +x (yaw 90) at z 145, in the right lane, with no
            // life lost.
            Assert.Equal(90, Mathf.Round(Pilot.Runner.transform.eulerAngles.y));
            Assert.Equal(145, Pilot.Position.z, 3);
            Assert.Equal(PlayerLine.Right, Pilot.Runner._currentLine);
            Assert.Equal(3, Game.Score.Live);

            var capsule = Pilot.Runner.GetComponent<CharacterController>();
            var height = capsule.height;
            host.Swipe("down");
            // Sliding shrinks the capsule, and half a second later it is back to full height.
            Assert.True(capsule.height < height);
            host.Wait(0.5f);
            Assert.Equal(height, capsule.height);
        }

        [Fact]
        public void Coins_raise_the_points_label_and_lanes_end_at_the_outer_ones()
        {
            var host = Level();
            host.Wait(1);
            Assert.Equal(Game.Score.Points.ToString(), Fresh.Find<Text>("PointsValueLabel").text);
            // One second of running collects between 1 and 10 points, and the label shows the same
            // number.
            Assert.InRange(Game.Score.Points, 1, 10);
            Assert.Contains("sound: Coins", Engine.Reports);

            host.Swipe("right");
            host.Wait(0.5f);
            host.Swipe("right");
            host.Wait(0.5f);
            Assert.Equal(PlayerLine.Right, Pilot.Runner._currentLine);
            // Two right swipes from the middle lane stop at the right lane, at x 2.
            Assert.Equal(2, Pilot.Position.x, 3);
        }

        [Fact]
        public void Jump_clears_a_low_obstacle_and_slide_passes_under_a_high_one()
        {
            // On Easy the swipes come at fixed z marks, up past 54.5, left past 64 and down past
            // 75.2; passing z 79 with all three lives shows each obstacle was cleared.
            var host = Level(Difficulties.Easy);
            Pilot.RunUntil(host, () => Pilot.Position.z > 54.5f, 6);
            host.Swipe("up");
            Pilot.RunUntil(host, () => Pilot.Position.z > 64, 2);
            host.Swipe("left");
            Pilot.RunUntil(host, () => Pilot.Position.z > 75.2f, 2);
            host.Swipe("down");
            host.Wait(0.5f);

            Assert.True(Pilot.Position.z > 79);
            Assert.Equal(3, Game.Score.Live);
            Assert.Contains("sound: Jump", Engine.Reports);
            Assert.Contains("sound: Slide", Engine.Reports);
        }

        [Fact]
        public void Tiles_are_laid_ahead_and_old_ones_removed_on_the_difficulty_timers()
        {
            var host = Level(Difficulties.Hard);
            System.Func<System.Collections.Generic.List<GameObject>> tiles = () => Engine.SceneObjects().Where(o => o.GetComponent<BlockController>() != null).ToList();
            // Hard starts with four active tiles, adds a fifth after 5.1 seconds and a sixth after
            // ten more; a condition that is never true makes RunUntil run the full 10 seconds.
            Assert.Equal(4, tiles().Count(t => t.activeSelf));
            var first = tiles().First();
            var firstPlace = first.transform.position;
            host.Wait(5.1f);
            Assert.Equal(5, tiles().Count(t => t.activeSelf));
            Pilot.RunUntil(host, () => false, 10);
            Assert.Equal(6, tiles().Count(t => t.activeSelf));
            // The first tile is either switched off or moved to a new place by the pool.
            Assert.True(!first.activeSelf || first.transform.position != firstPlace);
        }

        [Fact]
        public void Pause_stops_time_sound_mutes_and_menu_goes_to_settings()
        {
            var host = Level();
            host.Click("PauseButton");
            var z = Pilot.Position.z;
            host.Wait(1);
            // While paused, a second of waiting leaves the runner where it was; after resuming,
            // half a second moves it more than 5 units.
            Assert.Equal(z, Pilot.Position.z);
            Assert.True(Fresh.Shown("PausePanel"));
            host.Click("PlayButton");
            host.Wait(0.5f);
            Assert.True(Pilot.Position.z > z + 5);

            host.Click("SoundButtonOn");
            var reports = Engine.Reports.Count;
            host.Wait(1);
            Assert.DoesNotContain(Engine.Reports.Skip(reports), r => r.StartsWith("sound"));
            host.Click("PauseButton");
            host.Click("MenuButton");
            Assert.Equal("Settings", Engine.LoadedScene);
        }

        [Fact]
        public void With_help_off_the_next_level_hides_the_help_and_starts_on_a_tap()
        {
            var host = Fresh.Host("Game2");
            // Help is turned off on the start screen and the level is left through the pause menu;
            // replaying from Settings must then start without the start panel, waiting for a tap.
            host.Click("HelpToggle");
            host.Click("StartButton");
            host.Click("PauseButton");
            host.Click("MenuButton");
            host.Click("PlayButton");

            Assert.False(Fresh.Shown("StartPanel"));
            Assert.Equal(GameState.NotStart, Game.State);
            host.Tap();
            Assert.Equal(GameState.Running, Game.State);
        }

        [Fact]
        public void With_button_controls_the_left_and_jump_buttons_steer()
        {
            var data = Fresh.Folder();
            var host = Fresh.Host("Settings", data);
            host.Click("ControlsDropdown Buttons");
            host.Click("PlayButton");
            host.Click("StartButton");

            // The controls chosen in Settings carry into the level: one left press ends at x -2,
            // and a jump lifts y at once.
            host.Click("LeftButton");
            host.Wait(0.5f);
            Assert.Equal(-2, Pilot.Position.x, 3);
            host.Click("JumpButton");
            Assert.True(Pilot.Position.y > 0);
        }
    }
}

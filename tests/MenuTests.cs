/*
 * Checks the menu scenes through the test host. It covers which settings persist, how level
 * selection pages and locks levels, which scene each swipe or button loads, the timing on
 * NextLevel and GameOver, quitting, the leaderboard and rate-app reports, and exception tracking.
 * Tests that need saved state reuse one folder from Fresh.Folder across two Fresh.Host calls, so
 * the second host reads what the first one stored. Host.Click returns a message string when a
 * control refuses the click, which lets a test assert on locked items.
 */
using System.IO;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Common;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Runner.Tests
{
    public class MenuTests
    {
        [Fact]
        public void Settings_are_saved_on_play_and_shown_at_the_next_start()
        {
            var data = Fresh.Folder();
            var host = Fresh.Host("Start", data);
            host.Click("MenuButton");

            // Player type 2 is locked, so the click is refused with a message and the type stays
            // Type1, as checked after the restart.
            Assert.Equal("PlayerType2 is locked", host.Click("PlayerType2"));
            host.Click("SoundButtonOn");
            host.Click("ControlsDropdown Buttons");
            host.Click("DifficultyDropdown Hard");
            // Playing loads Game2 and copies Settings.LastLevel into Score.Level.
            host.Click("PlayButton");

            Assert.Equal("Game2", Engine.LoadedScene);
            Assert.Equal(GameManager.instance.Settings.LastLevel, GameManager.instance.Score.Level);
            // A second host on the same folder shows the sound, controls and difficulty choices
            // made before Play.
            host = Fresh.Host("Start", data);
            host.Click("MenuButton");
            Assert.Equal(PlayerTypes.Type1, GameManager.instance.Settings.PlayerType);
            Assert.True(Fresh.Shown("SoundButtonOff") && !Fresh.Shown("SoundButtonOn"));
            Assert.Equal((int)ControlTypes.Buttons, Fresh.Find<Dropdown>("ControlsDropdown").value);
            // The controls dropdown is expected to offer exactly two options.
            Assert.Equal(2, Fresh.Find<Dropdown>("ControlsDropdown").options.Count);
            Assert.Equal((int)Difficulties.Hard, Fresh.Find<Dropdown>("DifficultyDropdown").value);
        }

        [Fact]
        public void Select_level_shows_pages_of_open_and_locked_levels_with_their_stars()
        {
            var data = Fresh.Folder();
            Fresh.Host("Start", data);
            // These PlayerPrefs values are written under the first host and read by a second host
            // on the same folder. Levels up to 3 are open, level 1 has 3 stars and level 2 has 1.
            PlayerPrefs.SetInt("MaxLevel", 3);
            PlayerPrefs.SetInt("Level_1", 3);
            PlayerPrefs.SetInt("Level_2", 1);
            var host = Fresh.Host("Settings", data);
            host.Click("SelectLevelButton");

            var buttons = Engine.SceneObjects().Select(o => o.GetComponent<LevelButtonController>()).Where(b => b != null).ToList();
            // One page holds 15 level buttons, and only those up to MaxLevel 3 are interactable.
            Assert.Equal(15, buttons.Count);
            Assert.Equal(new[] { true, true, true, false }, buttons.Take(4).Select(b => b.GetComponent<Button>().interactable));
            Assert.True(buttons[1].ImageStar1.gameObject.activeSelf && !buttons[1].ImageStar2.gameObject.activeSelf);
            // Level 3 has no saved stars, so it shows an empty star.
            Assert.True(buttons[0].ImageStar3.gameObject.activeSelf && buttons[2].ImageStarEmpty1.gameObject.activeSelf);
            // Clicking a locked level returns a message instead of selecting it.
            Assert.Equal("5 is locked", host.Click("5"));
            host.Click("2");
            Assert.Equal(2, GameManager.instance.Settings.LastLevel);

            host.Click("UpLevelsButton");
            // UpLevelsButton moves to the next page, starting at 16, and DownLevelButton goes back
            // to 1.
            Assert.Equal("16\nLevel", Fresh.Find<LevelButtonController>("LevelButton(Clone)").ButtonText.text);
            host.Click("DownLevelButton");
            Assert.Equal("1\nLevel", Fresh.Find<LevelButtonController>("LevelButton(Clone)").ButtonText.text);
            host.Click("MenuButton");
            Assert.Equal("2", Fresh.Find<Text>("LevelText").text);
        }

        /// <summary>
        /// The last column records whether the swipe stores SoundMode. Only the Settings swipes to
        /// Game2 and EndGame are expected to save it.
        /// </summary>
        [Theory]
        [InlineData("Settings", "left", "Game2", true)]
        [InlineData("Settings", "right", "SelectLevel", false)]
        [InlineData("Settings", "up", "EndGame", true)]
        [InlineData("Pause", "left", "Game2", false)]
        [InlineData("Pause", "right", "Settings", false)]
        [InlineData("Pause", "up", "EndGame", false)]
        public void Swipes_on_Settings_and_Pause_lead_to_their_screens_and_a_tap_does_not(string scene, string swipe, string next, bool saves)
        {
            var host = Fresh.Host(scene);
            // A tap must leave the scene unchanged; only swipes navigate.
            host.Tap();
            Assert.Equal(scene, Engine.LoadedScene);
            host.Swipe(swipe);
            Assert.Equal(next, Engine.LoadedScene);
            // A non-empty SoundMode is taken as proof that settings were saved.
            Assert.Equal(saves, PlayerPrefs.GetString("SoundMode") != "");
        }

        [Fact]
        public void NextLevel_shows_the_level_plays_level_up_and_starts_the_game_after_a_second()
        {
            var host = Fresh.Host("NextLevel");
            Assert.Equal("1", Fresh.Find<Text>("LevelNumber").text);
            Assert.Contains("sound: LevelUp", Engine.Reports);
            host.Swipe("left");
            // A swipe on NextLevel must not raise a script exception.
            Assert.DoesNotContain(Engine.Reports, r => r.StartsWith("exception"));
            // Still on NextLevel after 0.84 seconds but on Game2 after 1.04, which places the
            // switch near one second.
            host.Wait(0.84f);
            Assert.Equal("NextLevel", Engine.LoadedScene);
            host.Wait(0.2f);
            Assert.Equal("Game2", Engine.LoadedScene);
        }

        [Theory]
        [InlineData("RestartButton", "Game2")]
        [InlineData("MenuButton", "Settings")]
        [InlineData("ExitButton", "EndGame")]
        public void GameOver_ignores_clicks_for_half_a_second_then_takes_them(string button, string next)
        {
            var host = Fresh.Host("GameOver");
            // The first click comes at once and is ignored; after a 0.4-second wait the same click
            // navigates.
            host.Click(button);
            Assert.Equal("GameOver", Engine.LoadedScene);
            host.Wait(0.4f);
            host.Click(button);
            Assert.Equal(next, Engine.LoadedScene);
        }

        [Fact]
        public void EndGame_close_and_the_Home_key_on_Start_quit()
        {
            var host = Fresh.Host("EndGame");
            host.Click("CloseButton");
            Assert.True(Application.QuitRequested);

            host = Fresh.Host("Start");
            // Start must not quit on its own within 0.1 seconds; only the Home key requests it.
            host.Wait(0.1f);
            Assert.False(Application.QuitRequested);
            host.Key("Home");
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void Leaderboard_shows_the_chosen_difficulty_and_rate_app_opens_the_market_page()
        {
            var host = Fresh.Host("Settings");
            host.Click("DifficultyDropdown Easy");
            host.Click("LeaderBoardButton");
            host.Click("RateAppButton");

            // The leaderboard id follows the difficulty chosen just before, and the test host
            // reports it with an empty score list.
            Assert.Contains("leaderboard: showing leaderboard_easy: []", Engine.Reports);
            // Exactly one URL is opened, built from GameManager.PACKAGE_NAME.
            Assert.Equal(new[] { "market://details?id=" + GameManager.PACKAGE_NAME }, Application.OpenedUrls);
        }

        [Fact]
        public void A_script_exception_is_logged_and_tracked_by_GameManager()
        {
            var data = Fresh.Folder();
            // A settings file for a different package id makes EndGameSceneController.Start throw.
            // The exception must be both logged and sent as an analytics exception hit.
            File.WriteAllText(Path.Combine(data, "settings.xml"), "<settings><application id=\"com.example.other\" /></settings>");
            Fresh.Host("EndGame", data);

            Assert.Contains(Engine.Reports, r => r.StartsWith("exception: NullReferenceException"));
            Assert.Contains(GoogleAnalyticsV4.Hits, h => h.StartsWith("exception") && h.Contains("EndGameSceneController.Start"));
        }
    }
}

/*
 * Checks the online promo and ad path. Settings and promo images are downloaded into the data
 * folder, ads are set up, and EndGame shows the promo apps both online and from the cache. Await
 * keeps pumping frames with short sleeps because downloads finish in the background. Online runs
 * one online Settings start until both images and an ad report appear, so later hosts can start
 * offline from the same folder. The other tests cover missing, unreadable or foreign settings
 * files, analytics hits and the path check on promo image ids.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.Scripts;
using Assets.Scripts.Common.Environment;
using Assets.Scripts.UI;
using Runner.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Runner.Tests
{
    public class PromoTests
    {
        /// <summary>Runs frames until the background downloads have done what is awaited.</summary>
        private static void Await(GameHost host, Func<bool> done)
        {
            // Uses a real-time limit of 20 seconds because downloads progress outside the frame
            // clock. The 5 ms sleep gives them time between frames.
            var clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed < TimeSpan.FromSeconds(20))
            {
                host.Frame();
                Thread.Sleep(5);
            }
            // Asserts once more after the loop, so a timeout fails the test instead of passing
            // silently.
            Assert.True(done());
        }

        private static string Online(string data)
        {
            var host = Fresh.Host("Settings", data, online: true);
            Await(host, () => File.Exists(Path.Combine(data, "castle.png")) && File.Exists(Path.Combine(data, "star.png"))
                && Engine.Reports.Any(r => r.StartsWith("ad:")));
            // The next test reads EndGame without starting a host in its online pass, so it relies
            // on this click having left the host in EndGame.
            host.Click("ExitButton");
            return data;
        }

        [Fact]
        public void An_online_start_caches_the_settings_and_images_and_sets_up_ads_that_load_none()
        {
            var data = Online(Fresh.Folder());

            Assert.True(File.Exists(Path.Combine(data, "settings.xml")));
            // No image is cached for sea.png.
            Assert.False(File.Exists(Path.Combine(data, "sea.png")));
            Assert.Equal(AdNetworks.GoogleAdMob, GameManager.instance.ApplicationSettings.AdNetwork);
            // Ads are set up but no interstitial is loaded, and AdClosed stays true.
            Assert.Contains("ad: no interstitial loaded for interstitial", Engine.Reports);
            Assert.True(GameManager.instance.AdClosed);

            var host = Fresh.Host("GameOver", data, online: true);
            Await(host, () => GameManager.instance.ApplicationSettings != null);
            host.Wait(0.1f);
            GameManager.instance.ShowAds("GameOver");
            Assert.Contains(GoogleAnalyticsV4.Hits, h => h == "event ShowAds / GameOver");

            // This host starts offline and only reports reachability afterwards, yet AdClosed must
            // still be true after ShowAds.
            host = Fresh.Host("GameOver", data);
            host.Wait(0.1f);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            GameManager.instance.ShowAds("GameOver");
            Assert.True(GameManager.instance.AdClosed);
        }

        [Fact]
        public void EndGame_shows_the_enabled_apps_online_and_again_from_the_cache()
        {
            var data = Online(Fresh.Folder());
            // The first pass checks the EndGame left by Online, and the second starts an offline
            // host that must show the same apps from the cached files.
            foreach (var online in new[] { true, false })
            {
                if (!online) Fresh.Host("EndGame", data);
                Assert.Equal("Castle Builder", Fresh.Find<Text>("AppText1").text);
                // Slot 2 stays hidden while slots 1 and 3 show apps.
                Assert.False(Fresh.Shown("AppButton2"));
                Assert.Equal("Star Jumper", Fresh.Find<Text>("AppText3").text);
                Assert.Equal("Castle Builder", Fresh.Find<ModalPanelController>("ModalPanel").AppText.text);
                Assert.True(Fresh.Shown("ModalPanel"));
                Assert.Equal(64, Fresh.Find<Button>("AppButton1").image.sprite.texture.width);
            }

            var host = new GameHost(data, "EndGame");
            host.Click("AppButton3");
            host.Click("ModalPanel/AppButton");
            Fresh.Find<EndGameSceneController>("Canvas").App2ButtonClick();

            // Three clicks open only two URLs: the third app, then the modal's app. The direct
            // call for hidden slot 2 opens nothing, and only two click sounds are reported.
            Assert.Equal(new[] { "market://details?id=com.example.starjumper", "market://details?id=com.example.castlebuilder" }, Application.OpenedUrls);
            Assert.Equal(2, Engine.Reports.Count(r => r == "sound: Click"));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("not xml")]
        public void A_missing_or_unreadable_settings_file_gives_the_defaults_without_apps(string settings)
        {
            var data = Fresh.Folder();
            // With null, no file is written, so the missing-file case is tested.
            if (settings != null) File.WriteAllText(Path.Combine(data, "settings.xml"), settings);
            Fresh.Host("EndGame", data);

            Assert.Empty(GameManager.instance.ApplicationSettings.PromoItems);
            Assert.False(Fresh.Shown("ModalPanel"));
            Assert.False(Fresh.Shown("AppButton1"));
        }

        [Fact]
        public void A_settings_file_without_this_package_leaves_settings_unloaded_and_no_ads()
        {
            var data = Fresh.Folder();
            File.WriteAllText(Path.Combine(data, "settings.xml"), "<settings><application id=\"com.example.other\" adNetwork=\"GoogleAdMob\" /></settings>");
            var host = Fresh.Host("Settings", data);
            host.Wait(0.5f);

            // The file names another package, so ApplicationSettings stays null and no ad report
            // appears even after half a second.
            Assert.Null(GameManager.instance.ApplicationSettings);
            Assert.DoesNotContain(Engine.Reports, r => r.StartsWith("ad:"));
        }

        [Fact]
        public void Analytics_records_screens_level_starts_and_rate_app()
        {
            var host = Fresh.Host("Start");
            host.Click("MenuButton");
            host.Click("RateAppButton");
            host.Click("PlayButton");

            // The hits must match exactly and in this order, with nothing else recorded.
            Assert.Equal(new[] { "screen Menu", "event RateApp / RateApp", "event Level 1 / Level 1" }, GoogleAnalyticsV4.Hits);
        }

        [Fact]
        public void A_promo_image_id_that_leaves_the_data_folder_gets_no_file_path()
        {
            Fresh.Host("Start");
            Assert.NotNull(new PromoItem("App", "com.example.app", "app.png", "http://promo-settings.example/app.png", true, "1").FilePath);
            // An image id that climbs out with "../" yields a null FilePath, while a plain id
            // yields a path.
            Assert.Null(new PromoItem("App", "com.example.app", "../app.png", "http://promo-settings.example/app.png", true, "1").FilePath);
        }
    }
}

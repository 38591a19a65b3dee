/*
 * Single persistent game controller: the first instance survives scene loads and later copies
 * destroy themselves. Awake sets the data directory, registers an HTTP request creator, starts
 * analytics and Play Games sign-in, fetches the sibling settings and score components, and begins
 * loading promo settings. Update forwards logged exceptions to analytics and sets up ads once
 * settings exist and the device is online. Public methods switch State, Time.timeScale and scenes,
 * and report scores to the leaderboard matching the difficulty. ShowAds clears AdClosed, and
 * events or offline checks set it again, so callers can wait on it.
 */
using System;
using System.IO;
using System.Text;
using Assets.Scripts.Common;
using Assets.Scripts.Common.Environment;
using Assets.Scripts.Player;
using System.Net;
using UnityEngine;
using Application = UnityEngine.Application;

namespace Assets.Scripts
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake; other scripts reach the game through GameManager.instance.
        /// </summary>
        public static GameManager instance = null;
        public const string PACKAGE_NAME = "com.example.princessrun2";
        public GameSettings Settings;
        public GameScore Score;
        public GameState State;
        private bool ADS_ENABLED = true;
        /// <summary>
        /// Shared with PromoItem and PromoSettingsProvider, which build their file paths from it.
        /// </summary>
        public static DirectoryInfo FILE_PATH;

        private PromoSettingsProvider _promoSettingsProvider;

        public StringBuilder Log;

        public GameObject GAv4;

        private GoogleAnalyticsV4 tracker;

        /// <summary>
        /// Holds only the latest exception captured since the last frame; Update sends it and
        /// clears it.
        /// </summary>
        private string exceptionMsg;

        void Awake()
        {
            // Assigned before the singleton check and before InitPromoSettings, which needs it to
            // build the settings file path.
            FILE_PATH = new DirectoryInfo(Application.persistentDataPath);
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
            // Requests for "http" addresses, including the WebClient downloads of promo files, are
            // created through HttpRequestCreator.
            WebRequest.RegisterPrefix("http", new HttpRequestCreator());
            InitAnalitics();
            // Both components must sit on this same GameObject.
            Settings = GetComponent<GameSettings>();
            Score = GetComponent<GameScore>();
            Log = new StringBuilder();
            InitPromoSettings();
            InitGame();
        }

        

        private void InitAnalitics()
        {
            tracker = GAv4.GetComponent<GoogleAnalyticsV4>();
            // Removed again in OnDestroy.
            Application.logMessageReceived += HandleException;
            GooglePlayGames.PlayGamesPlatform.Activate();
            UnityEngine.Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {

                }
            });
        }

        /// <summary>
        /// Called from GameScore.IncreaseLevel with the running total. Each difficulty has its own
        /// leaderboard, and any other difficulty value reports nothing.
        /// </summary>
        public void UpdateScore(int points)
        {
            if (Settings.Difficulty == Difficulties.Normal)
                UnityEngine.Social.ReportScore(points, GPGSIds.leaderboard_normal, (bool success) =>
                {
                    if (success)
                    {

                    }
                });
            else if (Settings.Difficulty == Difficulties.Easy)
                UnityEngine.Social.ReportScore(points, GPGSIds.leaderboard_easy, (bool success) =>
                {
                    if (success)
                    {

                    }
                });
            else if (Settings.Difficulty == Difficulties.Hard)
                UnityEngine.Social.ReportScore(points, GPGSIds.leaderboard_hard, (bool success) =>
                {
                    if (success)
                    {

                    }
                });
        }



        public void ShowLeaderBoard()
        {
            if (Settings.Difficulty == Difficulties.Normal)
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_normal);
            else if (Settings.Difficulty == Difficulties.Easy)
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_easy);
            else if (Settings.Difficulty == Difficulties.Hard)
                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_hard);
        }

        /// <summary>
        /// Only log entries of type Exception are kept, with the stack trace appended after a
        /// newline.
        /// </summary>
        void HandleException(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
            {
                exceptionMsg = condition + "\n" + stackTrace;
            }
        }

        /// <summary>
        /// A synchronous failure while starting the download falls back to default settings; an
        /// asynchronous load completes later.
        /// </summary>
        public void InitPromoSettings()
        {
            try
            {
                _promoSettingsProvider = new PromoSettingsProvider(PACKAGE_NAME);
                _promoSettingsProvider.DownloadSettingFile();

            }
            catch (Exception)
            {
                _promoSettingsProvider.SetDefaultSettings();
            }
        }

        private void InitGame()
        {
            Settings.LoadSetting();
        }

        private bool _adsInit = false;
        void Update()
        {
            // Exceptions are forwarded from Update on the main thread, at most one per frame.
            if(exceptionMsg != null)
            {
                TrackException();
                exceptionMsg = null;
            }
            // Ads are set up once, on the first frame where settings exist, either loaded or
            // default, and the device is online. This can be several frames after Awake when the
            // download is slow.
            if (!_adsInit && _promoSettingsProvider.Settings != null && Application.internetReachability != NetworkReachability.NotReachable)
            {
                _adsInit = true;
                InitAds();
            }
        }

        private IAdvertisementController _advertisementController;
        /// <summary>
        /// The ad network comes from the loaded or default promo settings.
        /// </summary>
        public void InitAds()
        {
            if (ADS_ENABLED)
            {
                _advertisementController = AdvertisementManager.CreateController(_promoSettingsProvider.Settings.AdNetwork);
                // Update calls this only once the device is online; until then there is no
                // controller and ShowAds sets AdClosed directly.
                if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
                {
                    _advertisementController.RequestInterstitial();
                    // Both a closed ad and a failed load set AdClosed, so a waiting caller is
                    // released either way.
                    _advertisementController.AdClosed += InterstitialClosed;
                    _advertisementController.AdFailedToLoad += InterstitialAdFailedToLoad;
                }
            }
        }

        void InterstitialAdFailedToLoad(object sender, EventArgs e)
        {
            AdClosed = true;
        }

        public bool AdClosed { get; private set; }

        void InterstitialClosed(object sender, EventArgs e)
        {
            AdClosed = true;
        }

        /// <summary>
        /// AdClosed becomes false here. It turns true immediately when offline or when no
        /// controller exists, and otherwise when the controller raises its closed or failed event.
        /// </summary>
        public void ShowAds(string screen)
        {
            Log.AppendLine("ShowAds");
            AdClosed = false;
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                if (ADS_ENABLED)
                {
                    TrackEvent("ShowAds", screen);
                    if (_advertisementController != null)
                    {
                        _advertisementController.ShowInterstitial();
                    }
                    else
                    {
                        AdClosed = true;
                    }
                }

            }
            else
            {
                AdClosed = true;
            }
        }

        private void LoadScene(string sceneName)
        {
            Application.LoadLevel(sceneName);
        }

        /// <summary>
        /// Pausing sets timeScale to 0 but keeps the EndLevel state; Resume mirrors this.
        /// </summary>
        public void Pause()
        {
            if (State != GameState.EndLevel)
            {
                State = GameState.Pause;
            }
            Time.timeScale = 0;
        }

        public void Menu()
        {
            State = GameState.Settings;
            TrackViewScreen("Menu");
            LoadScene(Screens.Settings);
        }

        public void EndGame()
        {
            State = GameState.EndGame;
            TrackViewScreen(Screens.EndGame);
            LoadScene(Screens.EndGame);
        }

        public void Resume()
        {
            if (State != GameState.EndLevel)
            {
                State = GameState.Running;
            }
            Time.timeScale = 1;
        }

        /// <summary>
        /// The score is reset before the scene changes, so lives, points and level start over.
        /// </summary>
        public void GameOver()
        {
            State = GameState.GameOver;
            Score.Reset();
            TrackViewScreen(Screens.GameOver);
            LoadScene(Screens.GameOver);
        }

        public void SelectLevel()
        {
            TrackViewScreen(Screens.SelectLevel);
            LoadScene(Screens.SelectLevel);
        }

        /// <summary>
        /// IncreaseLevel reports the stars and the score for the finished level before incrementing
        /// it. MaxLevel only grows; for example, finishing level 4 with MaxLevel 4 sets both
        /// LastLevel and MaxLevel to 5.
        /// </summary>
        public void LevelUp()
        {
            Score.IncreaseLevel();
            Settings.LastLevel = Score.Level;
            if (Settings.MaxLevel < Score.Level)
            {
                Settings.MaxLevel = Score.Level;
            }
        } 

        public void NextLevel()
        {
            TrackEvent(string.Format("Level {0}", Score.Level), string.Format("Level {0}", Score.Level));
            TrackViewScreen(string.Format("Level {0}", Score.Level));
            LoadScene(Screens.NextLevel);
        } 

        /// <summary>
        /// timeScale is restored because the game may have been paused at 0, and level points start
        /// from zero.
        /// </summary>
        public void PlayGame()
        {
            State = GameState.NotStart;
            Score.LevelPoints = 0;
            TrackEvent(string.Format("Level {0}", Score.Level), string.Format("Level {0}", Score.Level));
            Time.timeScale = 1;
            LoadScene("Game2");
        }

        /// <summary>
        /// After the reset the level is restored to LastLevel, so the player replays the same level
        /// with full lives and zero points.
        /// </summary>
        public void RestartGame()
        {
            Score.Reset();
            Score.Level = Settings.LastLevel;
            PlayGame();
        }

        public void RateApp()
        {
            TrackEvent("RateApp", "RateApp");
            // The market: scheme opens the store page for this package.
            Application.OpenURL(string.Format("market://details?id={0}", PACKAGE_NAME));
        }

        void OnDestroy()
        {
            Application.logMessageReceived -= HandleException;
            if (_advertisementController != null)
            {
                _advertisementController.DestroyInterstitial();
            }
        }

        public void Exit()
        {
            Application.Quit();
        }

        /// <summary>
        /// Null until promo settings have loaded or fallen back to defaults.
        /// </summary>
        public ApplicationSettings ApplicationSettings
        {
            get { return _promoSettingsProvider.Settings; }
        }

        public void AddToLog(string message)
        {
            Log.AppendLine(message);
        }

        public void TrackEvent(string category, string action)
        {
            if (tracker != null)
            {
                tracker.LogEvent(new EventHitBuilder()
                        .SetEventCategory(category)
                        .SetEventAction(action));
            }
        }

        public void TrackViewScreen(string screenName)
        {
            if (tracker != null)
            {
                tracker.LogScreen(new AppViewHitBuilder()
                    .SetScreenName(screenName));
            }
        }

        /// <summary>
        /// threadName is not sent; only the exception message is logged, as non-fatal. The private
        /// overload below sends the captured log text as fatal.
        /// </summary>
        public void TrackException(string threadName, Exception e)
        {
            if (tracker != null)
            {
                tracker.LogException(new ExceptionHitBuilder()
                   .SetExceptionDescription(e.Message)
                   .SetFatal(false));
            }
        }

        private void TrackException()
        {
            if (tracker != null)
            {
                tracker.LogException(exceptionMsg, true);
            }
        }
    }
}

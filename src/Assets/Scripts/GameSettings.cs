/*
 * Holds the player's persistent settings and per-level star results in memory, backed by
 * PlayerPrefs. LoadSetting has to run before UpdateLevelResult is used, since it builds the
 * results list that method and GetStarCount read; each key is read with a fallback default. The
 * Difficulty, MaxLevel, HighScore and LastLevel setters write through to PlayerPrefs immediately,
 * while PlayerName, PlayerType, SoundMode and ControlType are persisted only by SaveSettings.
 * Per-level results are stored under keys built from "Level_" plus the 1-based level number.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts
{
    public class GameSettings : MonoBehaviour
    {
        /// <summary>
        /// PlayerPrefs key names; changing a string here loses whatever was already saved under the
        /// old key.
        /// </summary>
        private static class Settings
        {
            public static string PlayerType = "PlayerType";
            public static string SoundMode = "SoundMode";
            public static string PlayerName = "PlayerName";
            public static string MaxLevel = "MaxLevel";
            public static string LastLevel = "LastLevel";
            public static string HighScore = "HighScoreAll";
            public static string Controls = "Controls";
            public static string Difficulty = "Difficulty";
        }

        #region Fields

        public string PlayerName = null;
        public PlayerTypes PlayerType = PlayerTypes.Type1;
        public SoundMode SoundMode = SoundMode.SoundOn;
        public bool ShowHelp;
        public ControlTypes ControlType;
        private Difficulties _difficulty;
        private int _maxLevel = 0;
        private int _highScore = 0;
        private int _lastLevel = 0;
        /// <summary>
        /// Best result per level, where index i holds level i+1. It stays null until LoadSetting
        /// builds it.
        /// </summary>
        private List<int> _levelResults;

        /// <summary>
        /// Percent chances of a silver or a gold coin group on a hexagon tile.
        /// </summary>
        public ProbabilityRange SilverCoinsProbability = new ProbabilityRange(30, 50);
        public ProbabilityRange GoldCoinProbability = new ProbabilityRange(10, 30);
        
        #endregion

        #region Properties

        /// <summary>
        /// The setter stores the enum's name as a string, which LoadSetting parses back with
        /// Enum.Parse.
        /// </summary>
        public Difficulties Difficulty
        {
            get
            {
                return _difficulty;
            }
            set
            {
                _difficulty = value;
                PlayerPrefs.SetString(Settings.Difficulty, Enum.GetName(typeof(Difficulties), _difficulty));
            }
        }

        public int MaxLevel
        {
            get
            {
                return _maxLevel;
            }
            set
            {
                _maxLevel = value;
                PlayerPrefs.SetInt(Settings.MaxLevel,_maxLevel);
            }
        }

        public int HighScore
        {
            get
            {
                return _highScore;
            }
            set
            {
                _highScore = value;
                PlayerPrefs.SetInt(Settings.HighScore, _highScore);
            }
        }

        public int LastLevel
        {
            get { return _lastLevel; }
            set
            {
                _lastLevel = value;
                PlayerPrefs.SetInt(Settings.LastLevel, _lastLevel);
            }
        }


        #endregion

        /// <summary>
        /// Missing keys fall back to MaxLevel 1, HighScore 0 and LastLevel 1. _maxLevel and
        /// _highScore are assigned to their fields, so nothing is written back. LastLevel and
        /// Difficulty go through their setters, so they are re-saved at once.
        /// </summary>
        public void LoadSetting()
        {
            ShowHelp = true;
            _maxLevel = PlayerPrefs.GetInt(Settings.MaxLevel, 1);
            _highScore = PlayerPrefs.GetInt(Settings.HighScore, 0);
            LastLevel = PlayerPrefs.GetInt(Settings.LastLevel, 1);
            PlayerName = PlayerPrefs.GetString(Settings.PlayerName);

            // A stored name that no longer matches an enum member makes Enum.Parse throw, and the
            // catch falls back to the default.
            try
            {
                PlayerType = (PlayerTypes)Enum.Parse(typeof(PlayerTypes), PlayerPrefs.GetString(Settings.PlayerType, Enum.GetName(typeof(PlayerTypes), PlayerTypes.Type1)));
            }
            catch (Exception ex)
            {
                PlayerType = PlayerTypes.Type1;
            }

            try
            {
                ControlType = (ControlTypes)Enum.Parse(typeof(ControlTypes), PlayerPrefs.GetString(Settings.Controls, Enum.GetName(typeof(ControlTypes), ControlTypes.TapScreen)));
            }
            catch (Exception ex)
            {
                ControlType = ControlTypes.TapScreen;
            }

            try
            {
                SoundMode = (SoundMode)Enum.Parse(typeof(SoundMode), PlayerPrefs.GetString(Settings.SoundMode, Enum.GetName(typeof(SoundMode), SoundMode.SoundOn)));
            }
            catch
            {
                SoundMode = SoundMode.SoundOn;
            }
            try
            {
                Difficulty = (Difficulties)Enum.Parse(typeof(Difficulties), PlayerPrefs.GetString(Settings.Difficulty, Enum.GetName(typeof(Difficulties), Difficulties.Normal)));
            }
            catch
            {
                Difficulty = Difficulties.Normal;
            }
            // Runs last because it reads _maxLevel, loaded above, to know how many level keys
            // exist.
            LoadLevelResults();
        }

        /// <summary>
        /// Enums are saved by name rather than by number, matching the parsing in LoadSetting.
        /// </summary>
        public void SaveSettings()
        {
            PlayerPrefs.SetInt(Settings.MaxLevel, _maxLevel);
            PlayerPrefs.SetInt(Settings.HighScore, _highScore);
            PlayerPrefs.SetInt(Settings.LastLevel, LastLevel);


            PlayerPrefs.SetString(Settings.PlayerName, PlayerName);
            PlayerPrefs.SetString(Settings.PlayerType, Enum.GetName(typeof(PlayerTypes), PlayerType));
            PlayerPrefs.SetString(Settings.SoundMode, Enum.GetName(typeof(SoundMode), SoundMode));
            PlayerPrefs.SetString(Settings.Controls, Enum.GetName(typeof(ControlTypes), ControlType));
            PlayerPrefs.SetString(Settings.Difficulty, Enum.GetName(typeof(Difficulties), Difficulty));
        }

        /// <summary>
        /// Reads keys Level_1 through Level_{_maxLevel} in order. For example, _maxLevel 3 yields
        /// three entries. A missing key gives 0, and a _maxLevel of 0 or less leaves the list
        /// empty.
        /// </summary>
        private void LoadLevelResults()
        {
            _levelResults = new List<int>();
            for (int i = 1; i <= _maxLevel; i++)
            {
                int v = 0;
                try
                {
                    v = PlayerPrefs.GetInt(string.Format("Level_{0}", i), 0);
                }
                catch (Exception ex)
                {
                    v = 0;
                }
                _levelResults.Add(v);
            }
        }

        /// <summary>
        /// level is 1-based. A cached level is replaced only by a higher result. Otherwise the
        /// result is appended, which lands at index level-1 only when level equals Count+1. The
        /// stored key receives the cached (best) result, or the given one when appended.
        /// </summary>
        public void UpdateLevelResult(int level, int result)
        {
            if (_levelResults.Count>=level)
            {
                if (_levelResults[level-1] < result)
                {
                    _levelResults[level-1] = result;
                }
                result = _levelResults[level-1];
            }
            else
            {
                _levelResults.Add(result);
            }
            // Example: if level 1 has 2 cached and the result is 1, the key stores 2; if the
            // result is 3, both the cache and the key get 3.
            PlayerPrefs.SetInt(string.Format("Level_{0}",level),result);
        }

        /// <summary>
        /// Levels past the loaded list return 0. A level of 0 or less indexes at -1 or below, and a
        /// list not yet built is null; both throw inside the try and also yield 0.
        /// </summary>
        public int GetStarCount(int level)
        {
            try
            {
                if (_levelResults.Count >= level)
                {
                    return _levelResults[level - 1];
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                return 0;
            }
        }


        /// <summary>
        /// Type2 unlocks at MaxLevel 10 and Type3 at 20, and any other type is always available.
        /// For example, MaxLevel 15 allows Type2 but not Type3.
        /// </summary>
        public bool CheckPlayerTypeAvaliable(PlayerTypes type)
        {
            if (type == PlayerTypes.Type2)
            {
                if (MaxLevel < 10)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            if (type == PlayerTypes.Type3)
            {
                if (MaxLevel < 20)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return true;
        }
    }
}

/*
 * Holds lives, points and level on the GameManager object. IncreasePoints counts both the current
 * level's points and the running total. Level-ups store a 0–3 star result computed from
 * LevelPoints against CurrentLevelMaxPoint, which WorldManager sets for each level. Losing the
 * last life calls GameManager.GameOver, which resets everything here.
 */
using Assets.Scripts;
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts
{
    public class GameScore : MonoBehaviour
    {
        /// <summary>
        /// Lives start at this value and IncreaseLive never goes above it.
        /// </summary>
        private const int MAX_LIVE = 3;

        public int Level;
        public int LevelPoints;
        public int Points;
        public int Live;
        public int CurrentLevelMaxPoint;

        void Awake()
        {
            Live = MAX_LIVE;
            Level = 1;
        }

        public void IncreasePoints()
        {
            LevelPoints++;
            Points++;
        }

        public void IncreaseLevel()
        {
            UpdateLevelResult();
            GameManager.instance.UpdateScore(Points);
            LevelPoints = 0;
            Level++;
        }

        public void IncreaseLive()
        {
            if (Live == MAX_LIVE)
            {
                return;
            }
            Live++;
        }

        /// <summary>
        /// Only reaching exactly 0 triggers game over; GameOver then calls Reset.
        /// </summary>
        public void DecreaseLive()
        {
            Live--;
            if (Live == 0)
            {
                GameManager.instance.GameOver();
            }
        }

        public void Reset()
        {
            Live = MAX_LIVE;
            LevelPoints = 0;
            Points = 0;
            Level = 1;
        }

        /// <summary>
        /// Awards one star per threshold strictly exceeded: 20%, 40% and 60% of the level maximum.
        /// With a maximum of 300, 61 points give 1 star, 121 give 2 and 181 give 3, while exactly
        /// 60 gives 0.
        /// </summary>
        private void UpdateLevelResult()
        {
            var count = 0;

            if (LevelPoints > CurrentLevelMaxPoint*0.2)
            {
                count++;
            }
            if (LevelPoints > CurrentLevelMaxPoint * 0.4)
            {
                count++;
            }
            if (LevelPoints > CurrentLevelMaxPoint * 0.6)
            {
                count++;
            }

            GameManager.instance.Settings.UpdateLevelResult(Level, count);
        }

        /// <summary>
        /// Same calculation as UpdateLevelResult, returned rather than saved into settings.
        /// </summary>
        public int GetStarsCount()
        {
            var count = 0;

            if (LevelPoints > CurrentLevelMaxPoint * 0.2)
            {
                count++;
            }
            if (LevelPoints > CurrentLevelMaxPoint * 0.4)
            {
                count++;
            }
            if (LevelPoints > CurrentLevelMaxPoint * 0.6)
            {
                count++;
            }

            return count;
        }
    }
}

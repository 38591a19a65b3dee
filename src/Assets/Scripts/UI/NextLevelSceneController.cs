/*
 * Shows the level number, plays the level-up sound on the first frame, and calls
 * GameManager.PlayGame once more than 1.1 seconds of frame time have added up. startTime is 0 only
 * before the first Update, which is why the sound plays once.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Common;

namespace Assets.Scripts.UI
{
    public class NextLevelSceneController : MonoBehaviour {

        public Text LevelNumber;

        private float startTime;

        void Awake()
        {
            startTime = 0;
        }

        // Use this for initialization
        void Start () {
            LevelNumber.text = GameManager.instance.Score.Level.ToString();
            
        }
        
        // Update is called once per frame
        void Update () {

            if (startTime == 0)
            {
                SoundManagerController.instance.PlaySound(Sounds.LevelUp);
                startTime = Time.deltaTime;
            }
            else
            {
                startTime += Time.deltaTime;

            }
            if (startTime > 1.1f)
            {
                GameManager.instance.PlayGame();
            }
        }
    }
}

/*
 * Shows the game-over screen, showing its ad and playing the game-over sound on start. It ignores
 * the menu, restart and exit buttons until just over half a second of frame time has passed.
 * Directional gestures do nothing, and the Menu key quits the application whether or not that time
 * has passed.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Common;

namespace Assets.Scripts.UI
{
    public class GameOverSceneController : SceneController {

        private float startTime;
        private bool activate;

        void Awake()
        {
            startTime = 0;
            
        }

        // Use this for initialization
        void Start () {
            GameManager.instance.ShowAds(Screens.GameOver);
            SoundManagerController.instance.PlaySound(Sounds.GameOver);
        }

        // Update is called once per frame
        void Update () {

            // startTime sums Time.deltaTime from the first frame. At 60 frames per second each
            // frame adds about 0.0167, so activate turns true after about 31 frames and then stays
            // true.
            if (!activate) {
                if (startTime == 0)
                {
                    startTime = Time.deltaTime;
                }
                else
                {
                    startTime += Time.deltaTime;
                }

                if (startTime > 0.5f)
                {
                    activate = true;
                }
            }

            if (Input.GetKey(KeyCode.Home))
            {
            }
            if (Input.GetKey(KeyCode.Escape))
            {
            }
            if (Input.GetKey(KeyCode.Menu))
            {
                Application.Quit();
            }
        }

        public override void onLeft()
        {
            if (!activate)
                return;
        }

        public override void onRight()
        {
            if (!activate)
                return;
        }

        public override void onUp()
        {
            if (!activate)
                return;
        }

        /// <summary>
        /// Each button override drops clicks until activation, then runs the SceneController
        /// behaviour.
        /// </summary>
        public override void MenuButtonClick() {
            if (!activate) 
                return;

            base.MenuButtonClick();
        }

        public override void RestartButtonClick() {
            if (!activate)
                return;

            base.RestartButtonClick();
        }

        public override void ExitButtonClick() {
            if (!activate)
                return;

            base.ExitButtonClick();
        }
    }
}

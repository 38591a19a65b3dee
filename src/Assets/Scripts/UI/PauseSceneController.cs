/*
 * Pause screen that maps directional gestures to SceneController buttons: left restarts through
 * PlayButtonClick, right goes to the menu and up ends the game. Home and Escape do nothing, and
 * the Menu key quits the application.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class PauseSceneController : SceneController {

        void Awake()
        {

        }

        // Use this for initialization
        void Start () {

        }

        // Update is called once per frame
        void Update () {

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
            base.PlayButtonClick();
        }

        public override void onRight()
        {
            base.MenuButtonClick();
        }

        public override void onUp()
        {
            base.ExitButtonClick();
        }
    }
}

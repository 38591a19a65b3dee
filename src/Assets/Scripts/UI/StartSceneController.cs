/*
 * A start-screen SceneController that quits the application while the Home key is held; its Menu
 * and Escape checks and its left and right handlers have empty bodies.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class StartSceneController : SceneController
    {
        void Awake()
        {
        }

        void Start()
        {
        }

        private void Update()
        {
            if (Input.GetKey(KeyCode.Menu))
            {
            }

            if (Input.GetKey(KeyCode.Escape))
            {
            }

            if (Input.GetKey(KeyCode.Home))
            {
                Application.Quit();
            }
        }

        public override void onLeft()
        {
        }

        public override void onRight()
        {
        }
    }
}

/*
 * Bootstraps the scene by instantiating the game manager and sound manager prefabs in Awake, each
 * only when its static instance is still unset, so reloads don't create duplicates.
 */
using Assets.Scripts;
using UnityEngine;

namespace Assets.Scripts
{
    public class Loader : MonoBehaviour
    {
        public GameObject gameManager;
        public GameObject soundManager;
        private void Awake()
        {
            if (GameManager.instance == null)
            {
                Instantiate(gameManager);
            }
            if (SoundManagerController.instance == null)
            {
                Instantiate(soundManager);
            }
        }

    }
}

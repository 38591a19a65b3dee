/*
 * Abstract base for menu-style scenes. It provides shared button handlers, each playing the click
 * sound and then calling one GameManager action, plus empty IDirectionListener gesture handlers
 * that subclasses override to map gestures to those buttons. Overrides such as the game-over and
 * settings screens add a check or a save before calling these base versions.
 */
using UnityEngine;
using Assets.Scripts.Common;

namespace Assets.Scripts.UI
{
    public abstract class SceneController : MonoBehaviour, IDirectionListener {

        public virtual void OnMenuButtonClick()
        {

        }
        public virtual void OnHomeButtonClick() {

        }

        public virtual void OnBackButtonClick() {

        }

        public virtual void MenuButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.Menu();
        }

        /// <summary>
        /// PlayButtonClick and RestartButtonClick both call GameManager.RestartGame, but subclasses
        /// override them separately, as the settings screen does for PlayButtonClick only.
        /// </summary>
        public virtual void PlayButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.RestartGame();
        }
 
        public virtual void ExitButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.EndGame();
        }

        public void ResumeButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.Resume();
        }

        public void RateAppButtonClick()
        {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.RateApp();
        }

        public virtual void RestartButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.RestartGame();
        }

        public virtual void LeaderBoardButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.ShowLeaderBoard();
        }

        public virtual void onLeft()
        {

        }

        public virtual void onRight()
        {

        }

        public virtual void onUp()
        {

        }

        public virtual void onDown()
        {

        }
    }
}

/*
 * Drives one level-select button. Start decides from Settings.MaxLevel whether the level is
 * unlocked, shows either a lock or the earned stars, writes the level number, and highlights the
 * button if its group marked it as selected. A click on an unlocked button stores the level as
 * Settings.LastLevel, highlights it, and asks the owning GroupButtonsController to reset the
 * previously selected button.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Common;

namespace Assets.Scripts.UI
{
    public class LevelButtonController : MonoBehaviour
    {

        public Text ButtonText;

        public Image LockImage;

        public Image ImageStar1;
        public Image ImageStar2;
        public Image ImageStar3;

        public Image ImageStarEmpty1;
        public Image ImageStarEmpty2;
        public Image ImageStarEmpty3;

        public int Level;

        private bool _enabled;

        public GroupButtonsController PanelButtonsController;
        public bool IsSelected;

        // Use this for initialization
        void Start()
        {
            _enabled = GameManager.instance.Settings.MaxLevel < Level;
            // Only this if/else decides the result: with MaxLevel 0 just level 1 is open, and
            // otherwise every level up to MaxLevel is open. For example, MaxLevel 5 opens levels 1
            // to 5 and locks 6 and above.
            if (GameManager.instance.Settings.MaxLevel == 0 && Level == 1) {
                _enabled = true;
            }
            else
            {
                _enabled = GameManager.instance.Settings.MaxLevel >= Level;
            }
            LockImage.gameObject.SetActive(!_enabled);
            GetComponent<Button>().interactable = _enabled;
            SetStarVisible();

            ButtonText.text = string.Format("{0}\nLevel", Level);

            if (IsSelected) {
                // Color takes channels from 0 to 1, so 79/255, 40/255, 180/255 is the purple
                // highlight, also used in ButtonClick; the white set in UnSelected removes the
                // tint.
                GetComponent<Image>().color = new Color(79f/255, 40f/255, 180f/255);
            }
        }

        public void SetStarVisible() {
            if (_enabled) {
                var starsCounter = 0;
                // Stars are read only for levels below MaxLevel, so the level equal to MaxLevel
                // shows three empty stars. For example, a count of 2 shows two full stars and one
                // empty one.
                if (GameManager.instance.Settings.MaxLevel > Level) {
                    starsCounter = GameManager.instance.Settings.GetStarCount(Level);
                }

                SetVisibleStar(starsCounter >= 1, ImageStar1, ImageStarEmpty1);
                SetVisibleStar(starsCounter >= 2, ImageStar2, ImageStarEmpty2);
                SetVisibleStar(starsCounter >= 3, ImageStar3, ImageStarEmpty3);

            } else {
                // Locked levels show neither full nor empty stars.
                ImageStar1.gameObject.SetActive(false);
                ImageStarEmpty1.gameObject.SetActive(false);
                ImageStar2.gameObject.SetActive(false);
                ImageStarEmpty2.gameObject.SetActive(false);
                ImageStar3.gameObject.SetActive(false);
                ImageStarEmpty3.gameObject.SetActive(false);
            }
        }

        private void SetVisibleStar(bool visible, Image fullStar, Image emptyStar) {
            fullStar.gameObject.SetActive(visible);
            emptyStar.gameObject.SetActive(!visible);
        }

        public void ButtonClick() {
            if (!_enabled) {
                return;
            }

            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.Settings.LastLevel = Level;

            GetComponent<Image>().color = new Color(79f/255, 40f/255, 180f/255);
            PanelButtonsController.UnselectButton(this);
        }

        public void UnSelected() {
            if (!_enabled) {
                return;
            }
            GetComponent<Image>().color = new Color(1f,1f,1f);
        }
    }
}

/*
 * Runs the settings screen. Start copies GameManager.instance.Settings into the sound buttons,
 * player-type buttons, level label and the two dropdowns, and each change handler writes back to
 * that Settings object. Play and Exit call Settings.SaveSettings before the base navigation, and
 * left, right and up gestures map to Play, Select Level and Exit. Locked player types cannot be
 * picked, because IsLock makes their buttons non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Common;

namespace Assets.Scripts.UI
{
    public class SettingsSceneController : SceneController {

        public Text LevelText;

        public Button PlayerType1;
        public Button PlayerType2;
        public Button PlayerType3;

        public Button SoundButtonOn;
        public Button SoundButtonOff;

        public Dropdown ControlsDropdown;
        public Dropdown DifficultyDropdown;

        private PlayerTypeButtonScript _typeButton1Script;
        private PlayerTypeButtonScript _typeButton2Script;
        private PlayerTypeButtonScript _typeButton3Script;

        // Use this for initialization
        void Start () {
            var settings = GameManager.instance.Settings;

            SoundButtonOn.gameObject.SetActive(settings.SoundMode == SoundMode.SoundOn);
            SoundButtonOff.gameObject.SetActive(settings.SoundMode == SoundMode.SoundOff);

            _typeButton1Script = PlayerType1.GetComponent<PlayerTypeButtonScript>();
            _typeButton2Script = PlayerType2.GetComponent<PlayerTypeButtonScript>();
            _typeButton3Script = PlayerType3.GetComponent<PlayerTypeButtonScript>();

            // The button matching the saved type is selected and the others are cleared.
            _typeButton1Script.IsSelected = settings.PlayerType == PlayerTypes.Type1;
            _typeButton2Script.IsSelected = settings.PlayerType == PlayerTypes.Type2;
            _typeButton3Script.IsSelected = settings.PlayerType == PlayerTypes.Type3;

            // Type1 is never locked; Type2 and Type3 are locked when Settings reports them
            // unavailable.
            _typeButton3Script.IsLock = !settings.CheckPlayerTypeAvaliable(PlayerTypes.Type3);
            _typeButton2Script.IsLock = !settings.CheckPlayerTypeAvaliable(PlayerTypes.Type2);

            LevelText.text = settings.LastLevel.ToString();
            // This keeps Score.Level equal to the level last picked on the level-select screen,
            // where LevelButtonController stores it as LastLevel.
            GameManager.instance.Score.Level = settings.LastLevel;

            // The value is set while all options still exist. Removing the third option afterwards
            // leaves the first two, whose indexes still match the ControlTypes values that
            // ControlsDropdownChanged casts to.
            ControlsDropdown.value = (int)settings.ControlType;
            ControlsDropdown.options.RemoveAt(2);

            // DifficultyDropdown keeps all its options, so its index maps straight to Difficulties
            // in DifficultyDropdownChanged.
            DifficultyDropdown.value = (int) settings.Difficulty;

        }

        // Update is called once per frame
        void Update () {
        }

        public override void onLeft() {
            PlayButtonClick();
        }

        public override void onRight() {
            SelectLevelButtonClick();
        }

        public override void onUp() {
            ExitButtonClick();
        }

        public void SelectLevelButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.SelectLevel();
        }

        public override void PlayButtonClick() {
            // Saving happens before the base call, which leaves this screen through GameManager.
            SaveSettings();

            base.PlayButtonClick();
        }

        public override void ExitButtonClick() {
            SaveSettings();

            base.ExitButtonClick();
        }

        private void SaveSettings() {
            var settings = GameManager.instance.Settings;
            settings.SaveSettings();
        }

        /// <summary>
        /// This runs when the button shown while sound is on is clicked: it hides that button,
        /// shows the off button and sets SoundOff. SoundOffButtonClick does the reverse.
        /// </summary>
        public void SoundOnButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            SoundButtonOn.gameObject.SetActive(false);
            SoundButtonOff.gameObject.SetActive(true);
            GameManager.instance.Settings.SoundMode = SoundMode.SoundOff;
        }

        public void SoundOffButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            SoundButtonOn.gameObject.SetActive(true);
            SoundButtonOff.gameObject.SetActive(false);
            GameManager.instance.Settings.SoundMode = SoundMode.SoundOn;
        }

        public void PlayerType1ButtunClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.Settings.PlayerType = PlayerTypes.Type1;

            // Each type handler selects its own button and clears the other two, keeping a single
            // selection.
            _typeButton1Script.IsSelected = true;
            _typeButton2Script.IsSelected = false;
            _typeButton3Script.IsSelected = false;
        }

        public void PlayerType2ButtunClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.Settings.PlayerType = PlayerTypes.Type2;

            _typeButton2Script.IsSelected = true;
            _typeButton1Script.IsSelected = false;
            _typeButton3Script.IsSelected = false;
        }

        public void PlayerType3ButtunClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.Settings.PlayerType = PlayerTypes.Type3;

            _typeButton3Script.IsSelected = true;
            _typeButton1Script.IsSelected = false;
            _typeButton2Script.IsSelected = false;

        }

        public void ControlsDropdownChanged()
        {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            // The dropdown index is cast directly to the enum, so the option order must match the
            // ControlTypes order.
            GameManager.instance.Settings.ControlType = (ControlTypes)ControlsDropdown.value;
        }

        public void DifficultyDropdownChanged() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.Settings.Difficulty = (Difficulties) DifficultyDropdown.value;
        }
    }
}

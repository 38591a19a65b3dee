/*
 * Runs the in-game HUD: it shows points, level, life icons and end-of-level stars from
 * GameManager.instance.Score, manages the start (help), pause and sound panels, and forwards
 * on-screen buttons and touch swipes to the PlayerController on the object tagged as the player.
 * Start sets the initial visibility from GameManager settings. OnGUI then polls the score and
 * rewrites labels only when a value has changed. ShowSkipButton is the end-of-level entry point:
 * it shows stars, records a new high score and calls GameManager.LevelUp.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Assets.Scripts.Common;
using Assets.Scripts.Player;

namespace Assets.Scripts.UI
{
    public class GameGUIController : MonoBehaviour {

        public Button PlayButton;
        public Button MenuButton;
        public Button SkipButton;
        public Button SoundButtonOn;
        public Button SoundButtonOff;

        public GameObject PausePanel;
        public Text PauseTextLabel;

        public GameObject StartPanel;

        public Text PointsValueLabel;
        public Text LevelValueLabel;

        public Image Live1;
        public Image Live2;
        public Image Live3;
        public Image Live4;
        public Image Live5;

        public Image ImageStar1;
        public Image ImageStar2;
        public Image ImageStar3;

        public Text DeadText;
        public Text TestText;

        public Text HighScoreText;

        public Button LeftButton;
        public Button RightButton;
        public Button JumpButton;

        public Toggle HelpToggle;

        /// <summary>
        /// Last values written to the labels; OnGUI compares them with Score to skip unchanged
        /// updates. Because points starts at 0, the points label is first written when Score.Points
        /// becomes non-zero.
        /// </summary>
        private int points;
        private int live;

        private PlayerController _heroController;

        /// <summary>
        /// Shortest swipe in screen pixels, as in SimpleDirectionGestureController; a shorter touch
        /// is a tap.
        /// </summary>
        private const float MIN_MOVEMENT = 150f;
        private Vector2 _touchOrigin;

        // Use this for initialization
        void Start () {
            points = 0;
            live = 0;

            LevelValueLabel.text = GameManager.instance.Score.Level.ToString();

            SkipButton.gameObject.SetActive(false);
            HighScoreText.gameObject.SetActive(false);

            HideDeadText();

            SetPauseGroupVisibility(false);
            // The help panel shows only when ShowHelp is set; StartButtonClick hides it and stores
            // the toggle's state for next time.
            StartPanel.SetActive(GameManager.instance.Settings.ShowHelp);

            HideStars();

            // The first object tagged as the player supplies the controller that every button and
            // touch handler calls.
            _heroController = GameObject.FindGameObjectsWithTag(ItemTags.Player).FirstOrDefault()
                .GetComponent<PlayerController>();

            SoundButtonOn.gameObject.SetActive(GameManager.instance.Settings.SoundMode == SoundMode.SoundOn);
            SoundButtonOff.gameObject.SetActive(GameManager.instance.Settings.SoundMode == SoundMode.SoundOff);

            live = GameManager.instance.Score.Live;
            // Only three life icons are used; icons four and five stay hidden. For example, live =
            // 2 shows Live1 and Live2 and hides Live3.
            Live5.enabled = false;
            Live4.enabled = false;
            Live3.enabled = live >= 3;
            Live2.enabled = live >= 2;
            Live1.enabled = live > 0;

            // On-screen movement buttons appear only for the Buttons control type; touch swipes in
            // Update work under any control type.
            bool isButtonsControl = GameManager.instance.Settings.ControlType ==
                                    ControlTypes.Buttons;

            LeftButton.gameObject.SetActive(isButtonsControl);
            RightButton.gameObject.SetActive(isButtonsControl);
            JumpButton.gameObject.SetActive(isButtonsControl);

            GameManager.instance.ShowAds(Screens.NextLevel);
        }

        void HideStars() {
            ImageStar1.gameObject.SetActive(false);
            ImageStar2.gameObject.SetActive(false);
            ImageStar3.gameObject.SetActive(false);
        }

        void ViewStars() {
            // A count of one, two or three turns on stars one, one and two, or all three; a count
            // of zero leaves them all hidden.
            var starsCount = GameManager.instance.Score.GetStarsCount();
            ImageStar1.gameObject.SetActive(starsCount > 0);
            ImageStar2.gameObject.SetActive(starsCount > 1);
            ImageStar3.gameObject.SetActive(starsCount > 2);

            // The test is strictly greater, so equalling the high score shows no message and
            // leaves it unchanged.
            if (GameManager.instance.Settings.HighScore < GameManager.instance.Score.Points) {
                HighScoreText.gameObject.SetActive(true);
                GameManager.instance.Settings.HighScore = GameManager.instance.Score.Points;
            }
        }

        void OnGUI () {
            if (GameManager.instance.Score.Points != points) {
                points = GameManager.instance.Score.Points;
                PointsValueLabel.text = points.ToString();
            }

            if (GameManager.instance.Score.Live != live) {
                live = GameManager.instance.Score.Live;
                Live3.enabled = live >= 3;
                Live2.enabled = live >= 2;
                Live1.enabled = live > 0;
            }
        }

        public void PauseButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.Pause();
            SetPauseGroupVisibility(true);
        }

        public void ResumeButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.Resume();
            SetPauseGroupVisibility(false);
        }

        /// <summary>
        /// This handler belongs to the button shown while sound is on: it swaps the two buttons and
        /// sets SoundOff. SoundOffBtuunClick does the reverse.
        /// </summary>
        public void SoundOnButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            SoundButtonOn.gameObject.SetActive(false);
            SoundButtonOff.gameObject.SetActive(true);
            GameManager.instance.Settings.SoundMode = SoundMode.SoundOff;
        }

        public void SoundOffBtuunClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            SoundButtonOn.gameObject.SetActive(true);
            SoundButtonOff.gameObject.SetActive(false);
            GameManager.instance.Settings.SoundMode = SoundMode.SoundOn;
        }

        public void MenuButtonClick()
        {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.Menu();
        }

        public void StartButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            StartPanel.SetActive(false);
            GameManager.instance.Settings.ShowHelp = HelpToggle.isOn;
            GameManager.instance.State = GameState.Running;
            _heroController.StartMove();
        }

        public void SkipButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.NextLevel();
        }

        public void ShowSkipButton() {
            // Stars and high score are read from Score before GameManager.LevelUp is called.
            ViewStars();
            SkipButton.gameObject.SetActive(true);
            GameManager.instance.LevelUp();
        }

        /// <summary>
        /// The label, the play and menu buttons and the panel are toggled together, so pause and
        /// resume always show or hide the whole group.
        /// </summary>
        void SetPauseGroupVisibility(bool visible) {
            PauseTextLabel.gameObject.SetActive(visible);

            PlayButton.gameObject.SetActive(visible);
            MenuButton.gameObject.SetActive(visible);
            PausePanel.SetActive(visible);
        }


        public void JumpButtonClick() {
            _heroController.Jump();
        }

        /// <summary>
        /// The Turn* handlers call Left and Right, like horizontal swipes, while the Step* handlers
        /// call TurnLeft and TurnRight.
        /// </summary>
        public void TurnLeftButtonClick() {
            _heroController.Left();
        }

        public void TurnRighButtonClick() {
            _heroController.Right();
        }

        public void StepLeftButtonClick() {
            _heroController.TurnLeft();
        }

        public void StepRighButtonClick() {
            _heroController.TurnRight();
        }

       


        /// <summary>
        /// Touch controls: a tap calls Tap, a swipe left, right, up or down calls Left, Right, Jump
        /// or Slide.
        /// </summary>
        void Update () {
            if (Input.touchCount == 0) {
                return;
            }
            // Only the first touch is tracked. Its start position is kept from the Began frame and
            // compared on the Ended frame; Moved and Stationary phases are ignored.
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Began) {
                _touchOrigin = touch.position;
            } else if (touch.phase == TouchPhase.Ended) {
                Vector2 movement = touch.position - _touchOrigin;
                // For example, a movement of (200, 50) has a length of about 206, which is at
                // least MIN_MOVEMENT, and |x| > |y| with x > 0, so it calls Right. A movement of
                // (100, 100) has a length of about 141 and counts as a tap. Equal |x| and |y| fall
                // to the vertical branch.
                if (movement.magnitude < MIN_MOVEMENT) {
                    _heroController.Tap();
                } else if (Mathf.Abs(movement.x) > Mathf.Abs(movement.y)) {
                    if (movement.x > 0) {
                        _heroController.Right();
                    } else {
                        _heroController.Left();
                    }
                } else if (movement.y > 0) {
                    _heroController.Jump();
                } else {
                    _heroController.Slide();
                }
            }
        }

        public void ShowDeadText() {
            DeadText.gameObject.SetActive(true);
        }

        public void HideDeadText() {
            DeadText.gameObject.SetActive(false);
        }

    }
}

using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Common;
using Assets.Scripts.Common.Environment;

namespace Assets.Scripts.UI
{
    public class EndGameSceneController : SceneController {

        public Button AppButton1;
        public Button AppButton2;
        public Button AppButton3;

        public Text AppText1;
        public Text AppText2;
        public Text AppText3;

        public GameObject ModalPanel;

        /// <summary>
        /// Each stays null when its list position is missing or its item is disabled, and the
        /// matching click handler checks this before opening a link.
        /// </summary>
        private PromoItem _promoItem1;
        private PromoItem _promoItem2;
        private PromoItem _promoItem3;

        private ModalPanelController _modalPanelController;

        private float startTime;

        private bool exitClicked;

        // Use this for initialization
        void Start () {
            _modalPanelController = ModalPanel.GetComponent<ModalPanelController>();

            // All slots start hidden so that only positions filled by SetPromoInfo below appear;
            // for example, a list whose second item is disabled shows slots one and three.
            AppButton1.gameObject.SetActive(false);
            AppText1.gameObject.SetActive(false);
            AppButton2.gameObject.SetActive(false);
            AppText2.gameObject.SetActive(false);
            AppButton3.gameObject.SetActive(false);
            AppText3.gameObject.SetActive(false);

            var appSettings = GameManager.instance.ApplicationSettings;

            // With no items the modal is hidden and every slot stays hidden.
            if (appSettings.PromoItems.Count == 0) {
                ModalPanel.SetActive(false);
                return;
            }

            ModalPanel.SetActive(true);

            for (int i = 0; i < appSettings.PromoItems.Count; i++)
            {
                var item = appSettings.PromoItems[i];
                // List position picks the slot, so a disabled item leaves its slot empty instead
                // of moving later items up, and items past the third are ignored.
                if (i == 0 && item.Enabled)
                {
                    _promoItem1 = item;
                    SetPromoInfo(AppButton1, AppText1, item);
                    // The modal panel is filled only from the first item and only when that item
                    // is enabled, yet it is shown whenever the list has any items.
                    _modalPanelController.PackageName = item.PackageName;
                    _modalPanelController.AppText.text = item.AppName;
                    _modalPanelController.AppButton.image.sprite = GetPromoSprite(item.GetImage());
                } else if (i == 1 && item.Enabled)
                {
                    _promoItem2 = item;
                    SetPromoInfo(AppButton2, AppText2, item);
                } else if (i == 2 && item.Enabled)
                {
                    _promoItem3 = item;
                    SetPromoInfo(AppButton3, AppText3, item);
                }
                else
                {

                }
            }
        }
        void Awake() {
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKey(KeyCode.Home))
            {
            }
            // Escape leads to GameManager.instance.Exit through CloseButtonClick; the Menu key
            // below uses the MenuButtonClick inherited from SceneController, which calls
            // GameManager.instance.Menu.
            if (Input.GetKey(KeyCode.Escape))
            {
                CloseButtonClick();
            }
            if (Input.GetKey(KeyCode.Menu))
            {
                MenuButtonClick();
            }
        }

        public void CloseButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);
            GameManager.instance.Exit();
        }

        void SetPromoInfo(Button appButton, Text appText, PromoItem item) {
            appButton.gameObject.SetActive(true);
            appButton.image.sprite = GetPromoSprite(item.GetImage());
            appText.gameObject.SetActive(true);
            appText.text = item.AppName;
        }

        Sprite GetPromoSprite(byte[] array)
        {
            // The 256x256 size only lasts when array is null, giving a blank sprite; LoadImage
            // resizes the texture to the decoded PNG or JPG, and the sprite below spans the whole
            // texture with its pivot at the centre.
            Texture2D texture = new Texture2D(256, 256);
            if (array != null)
                texture.LoadImage(array);

            return Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        public void App1ButtonClick() {
            SoundManagerController.instance.PlaySound(Sounds.Click);

            if (_promoItem1 == null)
                return;

            Application.OpenURL(string.Format("market://details?id={0}", _promoItem1.PackageName));
        }
        public void App2ButtonClick()
        {
            SoundManagerController.instance.PlaySound(Sounds.Click);

            if (_promoItem2 == null)
                return;

            Application.OpenURL(string.Format("market://details?id={0}", _promoItem2.PackageName));
        }

        public void App3ButtonClick()
        {
            SoundManagerController.instance.PlaySound(Sounds.Click);

            if (_promoItem3 == null)
                return;

            Application.OpenURL(string.Format("market://details?id={0}", _promoItem3.PackageName));
        }

    }
}

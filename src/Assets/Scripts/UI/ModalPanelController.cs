/*
 * Holds the promo modal's widgets, which EndGameSceneController fills in; the app button opens the
 * store page for PackageName and the close button just deactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class ModalPanelController : MonoBehaviour
    {
        public Button CloseButton;
        public Button AppButton;
        public Text AppText;

        public string PackageName;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void AppButtonClick()
        {
            Application.OpenURL(string.Format("market://details?id={0}", PackageName));
        }

        public void CloseButtonClick()
        {
            gameObject.SetActive(false);
        }
    }
}

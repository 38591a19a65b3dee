/*
 * Shows the selected and locked state of one player-type button. Setting IsSelected or IsLock
 * updates the flag and its image together, and IsLock also makes the button non-interactable, so a
 * locked type cannot be clicked. Start re-applies both flags to the images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class PlayerTypeButtonScript : MonoBehaviour
    {
        public Button Button;
        public Image TypeImage;
        public Image SelectedImage;
        public Image LockImage;

        private bool _isSelected;
        private bool _isLock;

        // Use this for initialization
        void Start()
        {
            // enabled switches the Button component on; whether it can be clicked is set
            // separately through interactable in IsLock.
            Button.enabled = true;
            LockImage.gameObject.SetActive(_isLock);
            SelectedImage.gameObject.SetActive(_isSelected);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SelectedImage.gameObject.SetActive(value);
                _isSelected = value;
            }
        }

        public bool IsLock
        {
            get { return _isLock; }
            set
            {
                _isLock = value;
                Button.interactable = !value;
                LockImage.gameObject.SetActive(value);
            }
        }
    }
}

using UnityEngine;
using Assets.Scripts.Common;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Level selection screen, shown one 15-level page at a time.
    /// </summary>
    public class SelectLevelSceneController : SceneController
    {

        public GameObject LevelPanelPrefab;

        private GameObject currentGroup;

        private int currentNumber;

        // Use this for initialization
        void Awake()
        {

        }

        // Use this for initialization
        void Start()
        {
            CreateGroupButons();
        }

        private void CreateGroupButons()
        {
            // Number is set after Instantiate but before the page's Start, which is where it is
            // read, so the buttons get the right levels.
            currentGroup = Instantiate(LevelPanelPrefab);
            currentGroup.transform.SetParent(transform, false);
            currentGroup.transform.localScale = new Vector3(1f, 1f, 1f);

            var groupButtonsController = currentGroup.GetComponent<GroupButtonsController>();

            groupButtonsController.Number = currentNumber;
        }

        // Update is called once per frame
        void Update()
        {

            if (Input.GetKey(KeyCode.Home))
            {
            }
            if (Input.GetKey(KeyCode.Escape))
            {
            }
            if (Input.GetKey(KeyCode.Menu))
            {
            }
        }

        public override void onLeft()
        {
        }

        public override void onRight()
        {
        }

        /// <summary>
        /// There is no upper bound, so pages past the last real level get built anyway. The old
        /// page is destroyed, as in DownLevelClickButton.
        /// </summary>
        public void UpLevelsClickButton()
        {
            SoundManagerController.instance.PlaySound(Sounds.Click);

            currentNumber++;
            currentGroup.SetActive(false);
            Object.Destroy(currentGroup);
            CreateGroupButons();
        }

        public void DownLevelClickButton()
        {
            // Page 0 is the first page, so going down stops there without a sound.
            if (currentNumber == 0)
                return;

            SoundManagerController.instance.PlaySound(Sounds.Click);

            currentNumber--;

            currentGroup.SetActive(false);
            Object.Destroy(currentGroup);

            CreateGroupButons();
        }
    }
}

/*
 * Builds one page of 15 level-select buttons from a prefab, laid out as five rows of three. It
 * tracks which button is selected so the previous one can be reset. The page Number is read in
 * Start, so it must be set before then; SelectLevelSceneController sets it right after
 * Instantiate.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class GroupButtonsController : MonoBehaviour {

        public GameObject LevelButtonPrefab;

        public int Number;

        private LevelButtonController _selectedLevelController;

        // Use this for initialization
        void Awake () {

        }

        // Use this for initialization
        void Start() {
            // Page Number n covers levels 15n+1 to 15n+15; for example, page 2 holds levels 31 to
            // 45.
            var level = Number*15 + 1;

           
            // Columns sit at x = -600, 0 and 600, and rows at y = 1140, 640, 140, -360 and -860,
            // in the parent's local space.
            var levelY = 1140f;
            var shiftX = 600f;

            // 5 строк
            for (int i = 0; i < 5; i++)
            {
                var levelX = -600f;

                // в каждой по 3 кнопки
                for (int j = 0; j < 3; j++) {
                    var levelObject = Object.Instantiate(LevelButtonPrefab);
                    levelObject.transform.SetParent(transform, false);
                    levelObject.transform.localScale = new Vector3(1, 1, 1);
                    levelObject.GetComponent<RectTransform>().localPosition = new Vector3(levelX, levelY, 0);

                    var levelController = levelObject.GetComponent<LevelButtonController>();
                    levelController.Level = level;
                    levelController.PanelButtonsController = this;
                    if (level == GameManager.instance.Score.Level) {
                        _selectedLevelController = levelController;
                        levelController.IsSelected = true;
                    } else {
                        levelController.IsSelected = false;
                    }

                    levelX += shiftX;
                    level++;
                }

                levelY -= 500f;
            }
        }

        public void UnselectButton(LevelButtonController controller) {
            // The old button's colour is reset only when a different level was clicked, so
            // clicking the selected button again keeps its highlight.
            if (_selectedLevelController != null && _selectedLevelController.Level != controller.Level) {
                _selectedLevelController.UnSelected();
            }

            _selectedLevelController = controller;
        }
    }
}

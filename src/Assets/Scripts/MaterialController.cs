/*
 * Pulses the assigned Material by stepping its red channel 0.02 per frame, reversing direction
 * above 3 and below 0.5.
 */
using Assets.Scripts;
using UnityEngine;

namespace Assets.Scripts
{
    public class MaterialController : MonoBehaviour {

        #region Fields

        public Material Material;
        private Color baseColor;
        private float multiple = 1;

        #endregion

        void Start() {
            baseColor = Material.color;
    	}

        void LateUpdate()
        {
            // The step is per frame rather than per second, so pulse speed follows the frame rate.
            baseColor.r += 0.02f * multiple;
            if (baseColor.r > 3)
            {
                multiple = -1;
            }
            if (baseColor.r < 0.5)
            {
                multiple = 1;
            }
            Material.color = baseColor;
        }
    }
}

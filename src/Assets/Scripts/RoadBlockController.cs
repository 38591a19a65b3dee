/*
 * Destroys this road block once the Player-tagged object has moved more than 3 units past it along
 * Z, checked each LateUpdate.
 */
using System.Linq;
using UnityEngine;

namespace Assets.Scripts
{
    public class RoadBlockController : MonoBehaviour
    {
        private Transform playerTransform;
        private Transform _blockTransform;

        void Start() {
            playerTransform = GameObject.FindGameObjectsWithTag(Common.ItemTags.Player).FirstOrDefault().transform;
            _blockTransform = this.transform;
        }
        
        void Update () {
        }

        private void LateUpdate()
        {
            if (playerTransform != null)
            {
                // Only passing forward counts: a block still ahead of the player, or at most 3
                // units behind it, is kept.
                if (playerTransform.position.z>_blockTransform.position.z)
                {
                    if ((playerTransform.position.z - _blockTransform.position.z) > 3)
                    {
                        Destroy(gameObject);
                    }
                }
            }
        }
    }
}

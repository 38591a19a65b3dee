using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// A coin or a life on the road: the runner that touches it gets a point or a life, and the
    /// item goes.
    /// </summary>
    public class PickupItemController : MonoBehaviour
    {
        public bool IsLive;

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag != ItemTags.Player)
            {
                return;
            }

            if (IsLive)
            {
                GameManager.instance.Score.IncreaseLive();
                SoundManagerController.instance.PlaySound(Sounds.Live);
            }
            else
            {
                GameManager.instance.Score.IncreasePoints();
                SoundManagerController.instance.PlaySound(Sounds.Coins);
            }
            Destroy(gameObject);
        }
    }
}

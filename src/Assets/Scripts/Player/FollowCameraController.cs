/*
 * Makes the camera follow the player, which it finds by the Player tag at Start. Each frame it
 * adds the player's X and Z movement to the camera's position, so the starting offset and height
 * are preserved. TurnLeft and TurnRight do the same thing: they snap the camera behind the player
 * along its current heading, at the distance recorded at Start, and aim it at the player. The turn
 * flag makes LateUpdate skip while a turn is running.
 */
using Assets.Scripts.Common;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Player
{
    public class FollowCameraController : MonoBehaviour
    {
        #region Fields

        public float heightDamping = 3f;
        public float rotationDamping = 3f;
        public float height = 8.0f;
        private Transform _playerTransform;
        private Transform _transform;
        private float z = 0;
        private float x = 0;
        private float distance = 0;
        private float turnDistance = 0;
        private bool forward;
        private float stepZ;
        private float stepX;
        private Vector3 position;
        private Vector3 position2;
        private bool turn;

        #endregion

        #region Events

        void Start()
        {
            // Takes the first Player-tagged object. If there is none, FirstOrDefault yields null
            // and the GetComponent call throws.
            _playerTransform = GameObject.FindGameObjectsWithTag(ItemTags.Player).FirstOrDefault().GetComponent<Transform>();
            z = _playerTransform.transform.position.z;
            x = _playerTransform.transform.position.x;
            _transform = GetComponent<Transform>();
            distance = (z - _transform.position.z);
            // Z gap from player to camera at Start. For example, a player at z 0 and a camera at z
            // -6 gives 6. The turn methods reuse it as the distance behind the player.
            turnDistance = (z - _transform.position.z);
            forward = true;
            position = new Vector3();
            position2 = new Vector3();
        }

        void LateUpdate()
        {
            // Stops following once the player's transform is destroyed, which Unity reports as
            // equal to null, or while a turn is in progress.
            if ((_playerTransform == null) || (turn))
            {
                return;
            }
            // Moves by the player's change since last frame instead of copying its position, which
            // keeps the offset. For example, a player moving from z 10 to 10.2 moves the camera
            // 0.2 in z.
            stepZ = _playerTransform.position.z - z;
            stepX = _playerTransform.position.x - x;
            z = _playerTransform.position.z;
            x = _playerTransform.position.x;
            position.Set(_transform.position.x + stepX, _transform.position.y, _transform.position.z + stepZ);
            _transform.position = position;
        }

        /// <summary>
        /// Places the camera turnDistance behind the player along the player's current facing, at
        /// unchanged height, then aims at the player.
        /// </summary>
        public void TurnLeft()
        {
            turn = true;
            var wantedRotationAngle = _playerTransform.transform.eulerAngles.y;
            var newLookRotation = Quaternion.Euler(0, wantedRotationAngle, 0);

            _transform.position = new Vector3(_playerTransform.position.x, _transform.position.y, _playerTransform.position.z);
            // Only the player's yaw is used. For example, a yaw of 90 turns forward into +X, so
            // the camera lands turnDistance units toward -X from the player.
            _transform.position -= newLookRotation * Vector3.forward * turnDistance;
            _transform.LookAt(_playerTransform.position);
            turn = false;
        }

        public void TurnRight()
        {
            turn = true;
            var wantedRotationAngle = _playerTransform.transform.eulerAngles.y;
            var newLookRotation = Quaternion.Euler(0, wantedRotationAngle, 0);

            _transform.position = new Vector3(_playerTransform.position.x, _transform.position.y, _playerTransform.position.z);
            _transform.position -= newLookRotation * Vector3.forward * turnDistance;
            _transform.LookAt(_playerTransform.position);
            turn = false;
        }

        #endregion





    }
}

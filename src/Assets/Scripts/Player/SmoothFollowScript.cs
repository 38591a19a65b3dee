using System;
using System.Collections;
using System.Linq;
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts.Player
{
	/// <summary>
	/// Trails the runner at a fixed distance behind, damping only the yaw.
	/// </summary>
	public class SmoothFollowScript : MonoBehaviour
	{
		public float distance = 10.0f;
		public float height = 10.0f;
		public float heightDamping = 2.0f;
		/// <summary>
		/// Resting yaw damping; SetRotation raises it to 3 for one second after its latest call.
		/// </summary>
		public float rotationDamping = 0.8f;

		private Transform _transform;
		private Transform _hero;
		private Transform _finish;

		private Vector3 position;

	    private bool rotation = false;
	    private int rotationCount;
		// Use this for initialization
		private void Start ()
		{
			_transform = GetComponent<Transform>();
			_hero = GameObject.FindGameObjectsWithTag(ItemTags.Player).FirstOrDefault().GetComponent<Transform>();
		}
		
		// Update is called once per frame
		private void Update()
		{
			if (rotation)
			{
				rotation = false;
				StartCoroutine(ChangeRotationDamping());
			}
		}

		/// <summary>
		/// Runs after the runner's Update has moved it, so the camera uses this frame's position;
		/// it stays frozen after EndLevel.
		/// </summary>
		private void LateUpdate ()
		{
			// Early out if we don't have a target
			if (!_hero)
			{
				return;
			}

			if (GameManager.instance.State == GameState.EndLevel)
			{
				return;
			}


			// Calculate the current rotation angles
			var wantedRotationAngle = _hero.eulerAngles.y;
			var wantedHeight = _hero.position.y + height;

			var currentRotationAngle = transform.eulerAngles.y;
            
            var currentHeight = transform.position.y;


			// Damp the rotation around the y-axis
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

			// Damp the height
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

			// Convert the angle into a rotation
			var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
			
			position = _hero.position;
            position.y = _transform.position.y;

            // e.g. a runner yaw of 90 with distance 10 puts the camera 10 units along -x from the
            // runner.
            _transform.position = new Vector3(position.x, _transform.position.y, position.z);

			// Set the height of the camera
			_transform.position -= currentRotation * Vector3.forward * distance;
			_transform.position = new Vector3(_transform.position.x, position.y, _transform.position.z);


			// Always look at the target
			_transform.LookAt(position);
		}

	    private IEnumerator ChangeRotationDamping()
	    {
	        var count = ++rotationCount;
	        rotationDamping = 3;
            yield return new WaitForSeconds(1.0f);
            if (count == rotationCount)
            {
                rotationDamping = 0.8f;
            }
	    }

        /// <summary>
        /// Only sets a flag; Update starts the coroutine, so several calls in one frame start one
        /// coroutine.
        /// </summary>
        public void SetRotation()
	    {
	        rotation = true;
	    }
	}
}

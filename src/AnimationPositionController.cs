/*
 * Pins chosen axes of the object's world position to their values at Start: each LateUpdate, after
 * animation has moved the transform, every flagged axis is reset to the recorded value while
 * unflagged axes keep their animated value.
 */
using UnityEngine;

[RequireComponent(typeof(Transform))]
public class AnimationPositionController : MonoBehaviour
{
    public bool OvverideX = false;
    public bool OvverideY = false;
    public bool OvverideZ = false;
    private Vector3 originalPosition;
    private Transform _transform;

    void Start()
    {
        _transform = GetComponent<Transform>();
        // Recorded once, so later moves of the rest position are never picked up.
        originalPosition = _transform.position;
    }

    void Update()
    {
    }

    void LateUpdate()
    {
        float x = _transform.position.x;
        float y = _transform.position.y;
        float z = _transform.position.z;
        if (OvverideX)
        {
            x = originalPosition.x;
        }
        if (OvverideY)
        {
            y = originalPosition.y;
        }
        if (OvverideZ)
        {
            z = originalPosition.z;
        }
        _transform.position = new Vector3(x, y, z);
    }
}

/*
 * Pulses the red channel of this renderer's material by 0.02 per frame, reversing above 3 and
 * below 0.5.
 */
using UnityEngine;

public class ColorController : MonoBehaviour
{
    #region Fields

    public float timeSince = 0;
    public float endTime = 0;
    private Material _material;
    private Color baseColor;
    private float multiple = 1;

    void Start()
    {
        // Renderer.material returns an instance owned by this object, so other objects using the
        // same asset stay unchanged.
        _material = GetComponent<Renderer>().material;
        baseColor = _material.color;
    }

    void LateUpdate()
    {
        baseColor.r += 0.02f * multiple;
        if (baseColor.r > 3)
        {
            multiple = -1;
        }
        if (baseColor.r < 0.5)
        {
            multiple = 1;
        }
        _material.color = baseColor;
    }

    #endregion

}

using UnityEngine;

namespace Runner.Host
{
    /// <summary>
    /// The gesture source that the hero's scene expects: turns a finished touch into the OnTap or
    /// OnSwipeLeft/Right/Up/Down message to its own object.
    /// </summary>
    public class SwipeMessenger : MonoBehaviour
    {
        private const float MinSwipe = 150f;
        private Vector2 _origin;

        private void Update()
        {
            if (Input.touchCount == 0) return;
            var touch = Input.touches[0];
            if (touch.phase == TouchPhase.Began) _origin = touch.position;
            if (touch.phase != TouchPhase.Ended) return;
            var move = touch.position - _origin;
            if (move.magnitude < MinSwipe) SendMessage("OnTap");
            else if (Mathf.Abs(move.x) > Mathf.Abs(move.y)) SendMessage(move.x > 0 ? "OnSwipeRight" : "OnSwipeLeft");
            else SendMessage(move.y > 0 ? "OnSwipeUp" : "OnSwipeDown");
        }
    }
}

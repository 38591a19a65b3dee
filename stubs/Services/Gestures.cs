// Stand-in for the touch-gesture asset whose messages HeroController receives: a finished touch
// becomes the OnTap or OnSwipeLeft/Right/Up/Down message to the object it sits on.
using UnityEngine;

namespace Gestures
{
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

/*
 * Turns a single-finger swipe into one of four direction callbacks. Update watches only the first
 * touch. On Began it records the screen position in touchOrigin. On Ended it measures the drag
 * from there, drops it if it is shorter than minMovement, and otherwise calls onLeft, onRight,
 * onUp or onDown on directionListener according to the larger axis. Start takes the listener from
 * a SceneController on the same GameObject.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class SimpleDirectionGestureController : MonoBehaviour
    {
        /// <summary>
        /// Overwritten in Start, so a value set in the Inspector does not survive.
        /// </summary>
        public IDirectionListener directionListener;

        //Detect if a click occurs
        private Vector2 touchOrigin = -Vector2.one;

        public float minMovement = 150f;

        // Use this for initialization
        void Start()
        {     
            directionListener = this.GetComponent<SceneController>();
        }

        // Update is called once per frame
        private void Update()
        {
            
            if (Input.touchCount > 0)
            {
                Touch touch = Input.touches[0];

                
                if (touch.phase == TouchPhase.Began)
                    touchOrigin = touch.position;

               
                else if (touch.phase == TouchPhase.Ended && touchOrigin.x >= 0)
                {
                    Vector2 endPos = touch.position;
                    float swipeX = endPos.x - touchOrigin.x;
                    float swipeY = endPos.y - touchOrigin.y;
                    
                    // Sets x to -1 so a later Ended with no matching Began is ignored.
                    touchOrigin.x = -1;

                    Vector2 movement = new Vector2(swipeX, swipeY);
                    // The length is in screen pixels. With the default 150, a drag of (100, 100),
                    // about 141, is ignored.
                    if (movement.magnitude < minMovement)
                        return;

                    //right or left
                    if (Mathf.Abs(movement.x) > Mathf.Abs(movement.y))
                    {
                        if (swipeX > 0)
                        {
                            directionListener.onRight();
                        }
                        else
                        {
                            directionListener.onLeft();
                        }
                    }
                    else
                    {
                        // This branch also takes ties between the axes, so a drag of (200, -200)
                        // reports onDown.
                        if (swipeY > 0)
                        {
                            directionListener.onUp();
                        }
                        else
                        {
                            directionListener.onDown();
                        }
                    }
                }
            }
        }
    }
}

/*
 * Classifies a one-finger touch drag as an Up, Down, Left or Right swipe and holds the result in
 * CurrentSwipe. LateUpdate records the start point on Began and classifies the start-to-end vector
 * only on the Ended frame. As a result, CurrentSwipe is non-None for at most one frame per touch.
 * Because this runs in LateUpdate, other scripts' Update methods see that value on the following
 * frame.
 */
using UnityEngine;
using Altevel.Data;

namespace Altevel
{
    public class Swipe : Singleton.Singleton<Swipe>
    {
        public float MinSwipeLength = 10;

        public TypeOfSwipe CurrentSwipe { get; private set; }

        private Vector2 firstPressPos;
        private Vector2 secondPressPos;
        private Vector2 currentSwipe;

        private Vector2 firstClickPos;
        private Vector2 secondClickPos;

        protected override void Awake()
        {
            base.Awake();
            // Overrides the inspector value: the minimum swipe is a tenth of screen height, e.g.
            // 192 pixels on a 1920-pixel-tall screen.
            MinSwipeLength = Screen.height / 10f;
        }

        protected virtual void LateUpdate()
        {
            DetectSwipe();
        }

        public void DetectSwipe()
        {
            DetectTouchSwipe();
        }

        private void DetectTouchSwipe()
        {
            if (Input.touches.Length > 0)
            {
                Touch t = Input.GetTouch(0);
                if (t.phase == TouchPhase.Began)
                {
                    firstPressPos = new Vector2(t.position.x, t.position.y);
                }
                // Every phase except Ended clears CurrentSwipe, so a swipe is reported only when
                // the finger lifts.
                if (t.phase != TouchPhase.Ended)
                {
                    CurrentSwipe = TypeOfSwipe.None;
                    return;
                }
                secondPressPos = new Vector2(t.position.x, t.position.y);
                currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
                CurrentSwipe = VectorToSwipe(currentSwipe);
            }
            else
            {
                CurrentSwipe = TypeOfSwipe.None;
            }
        }

        private void DetectMouseSwipe()
        {
            // Any frame without a new press clears CurrentSwipe; a release in the same frame can
            // set it again below.
            if (Input.GetMouseButtonDown(0))
            {
                firstClickPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
            else
            {
                CurrentSwipe = TypeOfSwipe.None;
            }
            if (Input.GetMouseButtonUp(0))
            {
                secondClickPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                currentSwipe = new Vector2(secondClickPos.x - firstClickPos.x, secondClickPos.y - firstClickPos.y);
                CurrentSwipe = VectorToSwipe(currentSwipe);
            }
        }

        private TypeOfSwipe VectorToSwipe(Vector2 vector)
        {
            TypeOfSwipe result = TypeOfSwipe.None;
            // A direction needs the other unit component strictly inside ±0.5, which is within 30
            // degrees of an axis. For example, (300, 400) normalizes to (0.6, 0.8), fails both the
            // vertical and the horizontal test, and yields None.
            if (vector.magnitude < MinSwipeLength) return result;
            vector.Normalize();
            if (vector.y > 0 && (vector.x > -0.5f && vector.x < 0.5f)) result = TypeOfSwipe.Up;
            else if ((vector.y < 0) && (vector.x > -0.5f && vector.x < 0.5f)) result = TypeOfSwipe.Down;
            else if ((vector.x < 0) && (vector.y > -0.5f && vector.y < 0.5f)) result = TypeOfSwipe.Left;
            else if ((vector.x > 0) && (vector.y > -0.5f && vector.y < 0.5f)) result = TypeOfSwipe.Right;
            return result;
        }

        private void DetectKeyboardSwipe()
        {
            // Only Up, Down and Right have keys here.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                CurrentSwipe = TypeOfSwipe.Up;
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                CurrentSwipe = TypeOfSwipe.Down;
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                CurrentSwipe = TypeOfSwipe.Right;
            }
        }
    }

}

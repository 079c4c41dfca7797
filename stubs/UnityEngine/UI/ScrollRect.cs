// Stand-in for the Unity engine: UnityEngine.UI.ScrollRect; positions are stored, nothing moves by itself.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private float horizontalPosition;
        private float verticalPosition;
        private Scrollbar verticalBar;

        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public float horizontalNormalizedPosition
        {
            get { return horizontalPosition; }
            set { SetPosition(value, verticalPosition); }
        }

        public float verticalNormalizedPosition
        {
            get { return verticalPosition; }
            set { SetPosition(horizontalPosition, value); }
        }

        // The scrollbar and the vertical position follow each other.
        public Scrollbar verticalScrollbar
        {
            get { return verticalBar; }
            set
            {
                if (verticalBar != null)
                {
                    verticalBar.onValueChanged.RemoveListener(SetVerticalFromBar);
                }
                verticalBar = value;
                if (verticalBar != null)
                {
                    verticalBar.Set(verticalPosition, false);
                    verticalBar.onValueChanged.AddListener(SetVerticalFromBar);
                }
            }
        }

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }

        private void SetVerticalFromBar(float value)
        {
            verticalNormalizedPosition = value;
        }

        private void SetPosition(float x, float y)
        {
            x = Mathf.Clamp01(x);
            y = Mathf.Clamp01(y);
            if (x == horizontalPosition && y == verticalPosition)
            {
                return;
            }
            horizontalPosition = x;
            verticalPosition = y;
            if (verticalBar != null)
            {
                verticalBar.Set(y, false);
            }
            // Listeners hear the clamped position at once, from the setter. Unity's ScrollRect
            // raises onValueChanged later, in LateUpdate, after the content has moved.
            onValueChanged.Invoke(new Vector2(x, y));
        }
    }
}

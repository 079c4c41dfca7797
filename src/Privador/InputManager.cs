using UnityEngine;
using UnityEngine.EventSystems;
using Privador.GameConsts.Enums;

namespace Privador
{
    /// <summary>
    /// Turns the pointer (mouse or first touch) into game input: a press released within
    /// tapDistance pixels of where it started is a tap (TAPEvent), a longer stroke is a swipe
    /// (SwipeEvent) in one of eight directions. Presses that start over UI are left to the UI.
    /// Nothing is raised while canTakeInput is false.
    /// </summary>
    public class InputManager : SingleTon<InputManager>
    {
        public class SwipeEvent : GameEvent
        {
            public SwipeEvent(SwipeDirection direction, SwipeLength length, bool isFake = false)
            {
                swipeDirection = direction;
                swipeLength = length;
                isFakeSwipe = isFake;
            }
            public SwipeDirection swipeDirection { get; private set; }
            public SwipeLength swipeLength { get; private set; }
            /// <summary>
            /// Raised by on-screen buttons standing in for a swipe, not by a finger.
            /// </summary>
            public bool isFakeSwipe { get; private set; }
        }

        public class TAPEvent : GameEvent
        {
            public TAPEvent(Vector2 screenPos)
            {
                tapScreenPos = screenPos;
            }
            public Vector2 tapScreenPos { get; private set; }
        }

        public bool canTakeInput = true;
        public bool showSwipeParticles;
        public bool showTapParticles;
        public bool CanDrag { get; set; }
        public float tapDistance = 30f;
        /// <summary>
        /// A swipe longer than this share of the screen height is a long swipe.
        /// </summary>
        public float longSwipeScreenFraction = 0.3f;
        public ParticleSystem swipeParticles;

        bool _isPressed;
        Vector2 _pressPos;

        void Update()
        {
            if (!canTakeInput)
            {
                _isPressed = false;
                return;
            }
            Vector2 pos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                _isPressed = !IsPointerOverUI();
                _pressPos = pos;
            }
            if (_isPressed && showSwipeParticles && swipeParticles && Input.GetMouseButton(0))
            {
                swipeParticles.transform.position = pos;
            }
            if (_isPressed && Input.GetMouseButtonUp(0))
            {
                _isPressed = false;
                OnRelease(pos);
            }
        }

        void OnRelease(Vector2 pos)
        {
            Vector2 delta = pos - _pressPos;
            if (delta.magnitude < tapDistance)
            {
                if (showTapParticles && ParticleManager.Instance)
                {
                    ParticleManager.Instance.ShowTapParticle(pos, 10, pos.y > Screen.height / 2f);
                }
                EventManager.Instance.QueueEvent(new TAPEvent(pos));
                return;
            }
            SwipeLength length = delta.magnitude > Screen.height * longSwipeScreenFraction ? SwipeLength.Long : SwipeLength.Short;
            EventManager.Instance.QueueEvent(new SwipeEvent(GetSwipeDir(delta, true), length));
        }

        static bool IsPointerOverUI()
        {
            return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
        }

        /// <summary>
        /// Direction of a screen (or ground-plane x/z) vector: with diagonals, eight sectors of 45
        /// degrees centred on the directions; without, four sectors of 90 degrees. A zero vector
        /// gives None.
        /// </summary>
        public SwipeDirection GetSwipeDir(Vector2 dir, bool includeDiagonals)
        {
            if (dir.sqrMagnitude < Mathf.Epsilon)
            {
                return SwipeDirection.None;
            }
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            if (angle < 0f)
            {
                angle += 360f;
            }
            if (!includeDiagonals)
            {
                SwipeDirection[] straight = { SwipeDirection.Right, SwipeDirection.Up, SwipeDirection.Left, SwipeDirection.Down };
                return straight[Mathf.RoundToInt(angle / 90f) % 4];
            }
            SwipeDirection[] sectors =
            {
                SwipeDirection.Right, SwipeDirection.UpRight, SwipeDirection.Up, SwipeDirection.Upleft,
                SwipeDirection.Left, SwipeDirection.DownLeft, SwipeDirection.Down, SwipeDirection.DownRight
            };
            return sectors[Mathf.RoundToInt(angle / 45f) % 8];
        }
    }
}

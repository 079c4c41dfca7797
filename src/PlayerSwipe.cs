using UnityEngine;
using SwipeInput;

/// <summary>
/// Follows a single finger from touch-down and raises FingerSwiped once, when it moves far enough
/// along one axis.
/// </summary>
public sealed class PlayerSwipe : MonoBehaviour {
    bool moving; // is the ball tracking the finger or the stylus?
    Vector2 currentPosition; // store the current position of whatever is tracking the ball
    Vector2 startingPosition; // store the starting point of the swipe

    public Rect screenArea;

    int _fingerId; //the current fingerID tracking to monitor for multi-touch senarios

    public float swipeThreshold = 30f; // how many pixels does the swipe have to be before it launches the ball

    public bool isSwiping
    {
        get;
        private set;
    }

    public Vector2 anchorPoint
    {
        get;
        private set;
    }

    // Update is called once per frame
    void Update () {
        // A new swipe starts only on a Began touch inside screenArea; after that only the finger
        // with _fingerId is tracked.
        if (Input.touchCount == 0)
            return;


        bool found = false;
        var len = Input.touchCount;
        for (var i = 0; i < len; i++) {

            var touch = Input.GetTouch (i);

            if (!isSwiping) {
				if (touch.phase == TouchPhase.Began && screenArea.Contains(touch.position ))
				{
					CheckForTouchDown (touch);
					found = true;
					break;
                }
            } else {

                if (touch.fingerId == _fingerId) {
                    TrackSwiping (touch);
                    found = true;
                    break;
                }
                
            }
        }

        // tracked finger was not found, cancel the swipe
        if (isSwiping && !found) {
            Cancel ();
        }
    }

    public event SwipeEventHandler FingerSwiped;

    void CheckForTouchDown (Touch touch) {
        isSwiping = true;
        _fingerId = touch.fingerId;
        anchorPoint = touch.position;
    }

    void CheckForSwipeDown (Vector2 swipe) {
        anchorPoint = swipe;
    }

    /// <summary>
    /// Mouse-based variant measured from startingPosition.
    /// </summary>
    void TrackSwipe () {

        var x = Input.mousePosition.x - startingPosition.x;
        var y = Input.mousePosition.y - startingPosition.y;
        var len = new Vector2 (Mathf.Abs (x), Mathf.Abs (y));

        if (len.x >= swipeThreshold || len.y >= swipeThreshold) {

            //what direction should the ball be launched?
            SwipeDirection direction;
            if (len.x > len.y) {
                if (x > 0)
                    direction = SwipeDirection.Right;
                else
                    direction = SwipeDirection.Left;
            } else {
                if (y > 0)
                    direction = SwipeDirection.Up;
                else
                    direction = SwipeDirection.Down;
            }

            if (FingerSwiped != null)
                FingerSwiped (direction, anchorPoint, Input.mousePosition);
        }
        
    }

    // stop tracking the stylus or finger
    public void Cancel () {
        isSwiping = false;
    }

    void TrackSwiping (Touch touch) {
        switch (touch.phase) {
            case TouchPhase.Canceled:
                Cancel ();
                break;
            case TouchPhase.Ended:
                Cancel ();
                break;
            case TouchPhase.Moved:
                // Distance is measured from the touch-down point, not from the previous frame, so
                // slow drags still add up to the threshold.
                var len = touch.position - anchorPoint;
                var distance = new Vector2 (Mathf.Abs (len.x), Mathf.Abs (len.y));

                if (distance.x >= swipeThreshold || distance.y >= swipeThreshold) {

                    SwipeDirection direction;
                    // The larger axis decides the direction; on a tie, such as 30 by 30, the swipe
                    // counts as vertical.
                    if (distance.x > distance.y) {
                        if (len.x > 0)
                            direction = SwipeDirection.Right;
                        else
                            direction = SwipeDirection.Left;
                    } else {
                        if (len.y > 0)
                            direction = SwipeDirection.Up;
                        else
                            direction = SwipeDirection.Down;
                    }
                    // Cancelled before the event is raised, so one gesture fires at most once and
                    // the handler can start a new swipe straight away.
                    Cancel ();
                    if (FingerSwiped != null)
                        FingerSwiped (direction, anchorPoint, touch.position);
                }
                break;
            default:
                break;

        }
    }
}

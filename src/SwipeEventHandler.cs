/*
 * Handler for a swipe, given its direction and two Vector2 points named anchor and target.
 */
using UnityEngine;
using SwipeInput;

public delegate void SwipeEventHandler(SwipeDirection direction, Vector2 anchor, Vector2 target);

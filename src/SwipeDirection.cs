/*
 * Four swipe directions, one for each screen edge.
 */
namespace SwipeInput
{
public enum SwipeDirection
{
	Up,
	Right,
	Down,
	Left
}
}

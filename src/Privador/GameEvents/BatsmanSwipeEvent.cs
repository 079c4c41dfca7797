/*
 * A GameEvent holding one SwipeDirection, given to the constructor and fixed afterwards because
 * the setter is private.
 */
namespace Privador.GameEvents
{
    public class BatsmanSwipeEvent : GameEvent
    {
        public BatsmanSwipeEvent(GameConsts.Enums.SwipeDirection dir)
        {
            swipeDirection = dir;
        }
        public GameConsts.Enums.SwipeDirection swipeDirection { get; private set; }
    }
}

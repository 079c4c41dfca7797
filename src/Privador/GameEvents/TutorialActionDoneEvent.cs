/*
 * A GameEvent carrying one TutorialActions value, given to the constructor and exposed through the
 * get-only Action property.
 */
namespace Privador.GameEvents
{
    using GameConsts.Enums;

    public class TutorialActionDoneEvent : GameEvent
    {
        private TutorialActions _action;
        public TutorialActionDoneEvent(TutorialActions action)
        {
            _action = action;
        }

        public TutorialActions Action { get { return _action; } }
    }
}

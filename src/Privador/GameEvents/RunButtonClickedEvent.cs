/*
 * A GameEvent carrying one cancel flag from the constructor. Unlike the other properties in these
 * events, IsRunCancel also has a public setter, so the flag can change after creation.
 */
namespace Privador.GameEvents
{
    public class RunButtonClickedEvent : GameEvent
    {
        private bool _isCancel;

        public RunButtonClickedEvent(bool isCancel)
        {
            _isCancel = isCancel;
        }

        public bool IsRunCancel { get { return _isCancel; } 
            set { _isCancel = value; }
        }
    }
}

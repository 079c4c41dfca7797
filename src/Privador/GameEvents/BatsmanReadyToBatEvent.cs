/*
 * A GameEvent carrying one flag, fixed at construction and readable through isReady.
 */
namespace Privador.GameEvents
{
    public class BatsmanReadyToBatEvent : GameEvent
    {
        public BatsmanReadyToBatEvent(bool val)
        {
            isReady = val;
        }

        public bool isReady { get; private set; }
    }
}

using Privador.GameConsts.Enums;
using Privador.GameEvents;

namespace Privador
{
    /// <summary>
    /// Settings chosen during play. Changing the batting HUD layout queues a BattingHUDChangedEvent
    /// so the batting controls rearrange.
    /// </summary>
    public class GameSettings
    {
        private BattingHUDArrangement _battingHUD;

        public BattingHUDArrangement BattingHUD
        {
            get { return _battingHUD; }
            set
            {
                _battingHUD = value;
                EventManager.Instance.QueueEvent(new BattingHUDChangedEvent(value));
            }
        }
    }
}

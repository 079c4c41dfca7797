/*
 * A GameEvent holding one BattingHUDArrangement value set by the constructor; the private setter
 * keeps it fixed afterwards.
 */
namespace Privador.GameEvents
{
    public class BattingHUDChangedEvent : GameEvent
    {
        public BattingHUDChangedEvent(GameConsts.Enums.BattingHUDArrangement hudType)
        {
            this.hudType = hudType;
        }
        public GameConsts.Enums.BattingHUDArrangement hudType { get; private set; }
    }
}

/*
 * A GameEvent subclass with no data; only its type distinguishes it.
 */
namespace Privador.GameEvents
{
    public class PlayerOutEvent : GameEvent
    {
        public PlayerOutEvent()
        { }
    }
}

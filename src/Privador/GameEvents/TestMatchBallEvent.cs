/*
 * A GameEvent subclass without data; receivers can tell it apart only by type.
 */
namespace Privador.GameEvents
{
    public class TestMatchBallEvent : GameEvent
    {
        public TestMatchBallEvent()
        { }
    }
}

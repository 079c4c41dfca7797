/*
 * A data-free GameEvent whose type alone carries the meaning.
 */
namespace Privador.GameEvents
{
    public class TestDayComplete : GameEvent
    {
        public TestDayComplete()
        { }
    }
}

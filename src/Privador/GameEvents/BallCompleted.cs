/*
 * A GameEvent that wraps one BallData, set at construction and exposed read-only as Balldata.
 */
namespace Privador.GameEvents
{
    public class BallCompleted : GameEvent
    {
        BallData _balldata;

        public BallCompleted(BallData ballData)
        {
            _balldata = ballData;
        }

        public BallData Balldata { get { return _balldata; } }
    }
}

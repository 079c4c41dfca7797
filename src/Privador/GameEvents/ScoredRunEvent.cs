/*
 * A GameEvent storing the run count given to the constructor and deriving boundary flags from it.
 * Six or more sets IsSix, 4 or 5 sets IsFour, and lower values set neither.
 */
namespace Privador.GameEvents
{
    public class ScoredRunEvent : GameEvent
    {
        int _runsScored;

        public ScoredRunEvent(int score)
        {
            _runsScored = score;
        }

        public int RunsScored { get { return _runsScored; } }

        public bool IsSix { get { return _runsScored >= 6; } }
        public bool IsFour { get { return _runsScored >= 4 && !IsSix; } }
        public bool IsBoundary { get { return IsSix || IsFour; } }
    }
}

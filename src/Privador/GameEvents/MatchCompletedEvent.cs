/*
 * A GameEvent with public mutable fields for the winning and losing sides' nation, score, wickets
 * and balls played. The empty constructor leaves them at default values until they are assigned.
 */
namespace Privador.GameEvents
{
    using GameConsts.Enums;

    public class MatchCompletedEvent : GameEvent
    {
        public Nation winningTeam;
        public int winnerScore;
        public int winnerWicketsCount;
        public int winnersBallsPlayed;

        public Nation loosingTeam;
        public int looserScore;
        public int looserWicketsCount;
        public int looserBallsPlayed;

        public MatchCompletedEvent()
        {

        }
    }
}

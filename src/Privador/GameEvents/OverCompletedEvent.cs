/*
 * A GameEvent carrying one flag given to the constructor. It is read back through
 * IsTeamSessoionCompleted and cannot be changed afterwards.
 */
namespace Privador.GameEvents
{
    public class OverCompletedEvent : GameEvent
    {
        private bool _isTeamSessoionCompleted;

        public OverCompletedEvent(bool isTeamSessionCompleted)
        {
            _isTeamSessoionCompleted = isTeamSessionCompleted;
        }

        public bool IsTeamSessoionCompleted { get { return _isTeamSessoionCompleted; } }
    }
}

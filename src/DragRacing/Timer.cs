using UnityEngine;

namespace DragRacing
{
    /// <summary>
    /// Race clock: counts seconds from the green light (RACESTART) while the game runs, and
    /// stops when the race ends. The riders read it as they cross the line.
    /// </summary>
    public class Timer : MonoBehaviour
    {
        public static Timer _timer;

        public float seconds;

        void Awake()
        {
            if (_timer == null)
            {
                _timer = this;
            }
            seconds = 0f;
        }

        void OnDestroy()
        {
            if (_timer == this)
            {
                _timer = null;
            }
        }

        void Update()
        {
            if (IGameManager.igameManager._gamePlayState == IGameManager.GAMEPLAYSTATE.RUNNING && IGameManager.igameManager._gameState == IGameManager.GAMESTATES.RACESTART)
            {
                seconds += Time.deltaTime;
            }
        }
    }
}

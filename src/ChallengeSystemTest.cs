//--- Unity Engine ---
using UnityEngine;

/// <summary>
/// Keyboard driver that feeds scoring events into the challenge system and resets or cycles
/// challenges.
/// </summary>
public class ChallengeSystemTest : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The else-if chain handles at most one key per frame: 1, 2, 3, 4 and 6 queue a
        // ScoredRunEvent with that many runs, and B queues a bowled ball.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Privador.EventManager.Instance.QueueEvent(new Privador.GameEvents.ScoredRunEvent(1));
        }
        else if(Input.GetKeyDown(KeyCode.Alpha2))
        {
            Privador.EventManager.Instance.QueueEvent(new Privador.GameEvents.ScoredRunEvent(2));
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Privador.EventManager.Instance.QueueEvent(new Privador.GameEvents.ScoredRunEvent(3));
        }
        else if(Input.GetKeyDown(KeyCode.Alpha4))
        {
            Privador.EventManager.Instance.QueueEvent(new Privador.GameEvents.ScoredRunEvent(4));
        }
        else if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            Privador.EventManager.Instance.QueueEvent(new Privador.GameEvents.ScoredRunEvent(6));
        }
        else if (Input.GetKeyDown(KeyCode.B))
        {
            Privador.EventManager.Instance.QueueEvent(new Privador.GameEvents.BallBowledEvent());
        }
        else if(Input.GetKeyDown(KeyCode.R))
        {
            // R restarts the current challenge without changing which one is active.
            ChallengeManager.Instance.currentChallenge.ResetChallenge();
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            // Right arrow moves to the next challenge and wraps to the first past the end; e.g.
            // with 3 challenges, index 2 gives 3, which is above 2, so 0. A current challenge
            // missing from the list gives IndexOf -1, so 0. The new one is reset on selection.
            int index = ChallengeManager.Instance.challenges.IndexOf(ChallengeManager.Instance.currentChallenge);
            int newIndex = index + 1;
            index = newIndex;
            index = newIndex > (ChallengeManager.Instance.challenges.Count - 1) ? 0 : index;
            ChallengeManager.Instance.currentChallenge = ChallengeManager.Instance.challenges[index];
            ChallengeManager.Instance.currentChallenge.ResetChallenge();
        }
	}
}

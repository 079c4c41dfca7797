//--- Unity Engine ---
using UnityEngine;

//--- Privador ---
using Privador;
using GameEvents = Privador.GameEvents;

/// <summary>
/// Pressing G builds a random BallData for the active bowler and queues it as a completed ball, for
/// exercising session code.
/// </summary>
public class SessionTest : MonoBehaviour
{
	public BallData ballData;

	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.G))
		{
			GenerateBallData();
		}
	}

	void GenerateBallData()
	{
		ballData = new BallData();

		ballData.SetBallData(SessionManager.Instance.ActiveBowlerID, GameConsts.Enums.BallType.Valid, false);

		// Integer Random.Range excludes the upper bound, so the first value is 0 to 6 and the
		// second 0 or 1.
		ballData.SetScoreInfo(Random.Range(0,7), Random.Range(0,2), GameConsts.Enums.ByesType.None);

		int[] wicketInfo = GetWicketInfo();
		ballData.SetWicketsInfo((GameConsts.Enums.WicketType)wicketInfo[0], wicketInfo[1], -1);

		EventManager.Instance.QueueEvent(new GameEvents.BallCompleted(ballData));
	}

	/// <summary>
	/// Returns {wicket type, batsman ID}; the default {0, −1} means no wicket. In about 20% of
	/// calls it picks a type from 1 to 4 and either the active or the runner batsman with even
	/// odds.
	/// </summary>
	int[] GetWicketInfo()
	{
		int[] wicketInfo = { 0, -1 };

		if (Random.Range(0, 100) < 20)
		{
			int wicketTakers = (Random.value < 0.5f) ? SessionManager.Instance.ActiveBatsmanID : SessionManager.Instance.RunnerBatsmanID;
			wicketInfo[0] = Random.Range(1, 5);
			wicketInfo[1] = wicketTakers;
		}

		return wicketInfo;
	}
}

/*
 * Decides the runs for a hit from how far the ball travelled from a scoring center and what
 * follows from that score. BroadCastScoreEvent compares both the ball's final position and its
 * first ground contact against concentric radii. It queues a ScoredRunEvent, records the runs on
 * GameMechanics, and drives HUD text, particles and effects. When a human bats, it also updates
 * the saved six or four totals and the leaderboard. Start must run first, because it sets the
 * center, finds PlayerStats and registers the event listener that OnDisable removes.
 */
using UnityEngine;
using Privador.GameEvents;
using Privador;
using Privador.GameConsts.Enums;

public class ScoreManager : SingleTon<ScoreManager> {

	// transform position will be the center.
	public Privador.PlayerStats ps;
	public Transform scoringCenter;
	public int totalScore;
	public float singleRadius=25.0f;
	public float doubleRadius=40.0f;
	public float trippleRadius=54.0f;
	public float fourRadius=76.0f;

	/// <summary>
	/// One cached event per run value is queued on every matching ball, so nothing is allocated per
	/// score.
	/// </summary>
	ScoredRunEvent _single = new ScoredRunEvent(1);
	ScoredRunEvent _double = new ScoredRunEvent(2);
	ScoredRunEvent _triple = new ScoredRunEvent(3);
	ScoredRunEvent _four = new ScoredRunEvent(4);
	ScoredRunEvent _six = new ScoredRunEvent(6);
	
	void Start () {


		//fill in the center
		scoringCenter = transform;
		
		// The center is forced to this fixed spot at start, overriding the object's scene
		// placement.
		transform.position = new Vector3(-9.2f,0,-2.7f);
		ps = GameObject.Find("PlayerStats").GetComponent<PlayerStats>();
		// Paired with the RemoveListener in OnDisable.
		EventManager.Instance.AddListener<ScoredRunEvent>(OnScoreRun);
		
		CheckForAppQuitting = false;
		
	}
	
	void Update () {
		
	}
	private void OnScoreRun(ScoredRunEvent scoreEvent){
	}
	
	public void BroadCastScoreEvent(Vector3 ballPos, Vector3 firstGroundedPos)
	{
		// Distances are measured to the center's local position.
		float distance = Vector3.Distance(ballPos , scoringCenter.localPosition);

		float distanceFirstGrounded = Vector3.Distance(firstGroundedPos, scoringCenter.localPosition);
		
		// A six needs both the final position and the first ground contact at or beyond
		// fourRadius. Passing fourRadius after landing inside it is a four.
		if(distance >= fourRadius)
		{
			if(distanceFirstGrounded >= fourRadius)
			{
				EventManager.Instance.QueueEvent(_six);
				// save and update ur own player stats ...
				GameMechanics.Instance.RunsScoredForTheBall = 6;

				GameMechanics.Instance.ShowScoreText(ballPos);

				if (!GameManager.Instance.IsTutorialActive)
				{
					HUD.Instance.EnableRunButton(false);
				}
				if(!GameManager.Instance.IsSpecialMode())
				{
					InGameManager.Instance.numSixesInThisOver++;
					ParticleManager.Instance.PlayParticles(ParticleManager.ParticleType.SIX, ballPos, 0f);

					// calculate the distance...
					Vector3 predictedPos = GameMechanics.Instance._ballMovementScriptObj.GetPredictedGroundPos();
					// The predicted ground distance is truncated to an int and then replaced by a
					// random display value in a band. For example, 200 falls in the over-180 band
					// and shows 100 to 124, because the int upper bound of Random.Range is
					// excluded.
					int distanceTraveled = (int)Vector3.Distance(predictedPos, scoringCenter.localPosition);
					
					if(distanceTraveled > 350)
					{
						distanceTraveled = Random.Range(125,150);
					}
					else if(distanceTraveled > 180)
					{
						distanceTraveled = Random.Range(100,125);
					}
					else
					{
						distanceTraveled = Random.Range(82,100);
					}

					GameMechanics.Instance.sixdistance = distanceTraveled;
					HUD.Instance.UpdateTimingText(distanceTraveled.ToString() + " " + TextUtils.Get(Locale.METERS));
				}

				// If our team hits 6...
				if(!PlayerManagement.Instance.currentBatsman.IsAIPlayer() && ps != null)
				{
					// Handles time for 6 when session is in progress...
					if(!SingleTon<SessionManager>.Instance.IsAutoSessionInProgress)
						PlayerStats.TotalNoOfSixes++;
					
					// Stats are saved even during an auto session, when the six total itself is
					// left unchanged.
					ps.SaveUserDetails();

					if (SingleTon<LeaderboardTracker>.Instance)
					{
						PluginController.CallLeaderBoardID(LeaderboardNames.Sixes, PlayerStats.TotalNoOfSixes);
					}
				}

				if(GameManager.Instance.IsSpecialMode())
				{
					float playTime = 1.0f;	// Consider Hit maximum run as heighest risk from duration point of view ....
					if(InGameManager.Instance)
						InGameManager.Instance.AddTime(playTime);
				}
			}
			else
			{
				// A human batsman gets one clip at half volume and an AI batsman a different clip
				// at full volume.
				if(!PlayerManagement.Instance.currentBatsman.IsAIPlayer())
				{
					GameMechanics.Instance.PlayAudio(7,0.5f);
				}
				else
				{
					GameMechanics.Instance.PlayAudio(8,1f);
				}

				EventManager.Instance.QueueEvent(_four);
				GameMechanics.Instance.RunsScoredForTheBall = 4;

				GameMechanics.Instance.ShowScoreText(ballPos);


				// The glass-break effect plays only for fast fours, above a velocity magnitude of
				// 18, against an AI bowler outside special modes.
				if(GameMechanics.Instance._ballMovementScriptObj.velocityVector.magnitude > 18f)
				{
					if(PlayerManagement.Instance.currentBowler.IsAIPlayer() && !GameManager.Instance.IsSpecialMode())
					{
						// JUST POOR MAN's Glass break effect ....
						HUD.Instance.StartGlassBreakEffect();
					}

				}
				if(!GameManager.Instance.IsSpecialMode())
					ParticleManager.Instance.PlayParticles(ParticleManager.ParticleType.FOUR, ballPos, 0f);

				if (!GameManager.Instance.IsTutorialActive)
				{
					HUD.Instance.EnableRunButton(false);
				}

				if (!PlayerManagement.Instance.currentBatsman.IsAIPlayer() && ps != null)
				{
					// Handles time when session is in progress...
					if(!SingleTon<SessionManager>.Instance.IsAutoSessionInProgress)
						PlayerStats.TotalNoOfFours++;

					ps.SaveUserDetails();

					if (SingleTon<LeaderboardTracker>.Instance)
					{
						PluginController.CallLeaderBoardID(LeaderboardNames.Fours, PlayerStats.TotalNoOfFours);
					}
				}

				if(GameManager.Instance.IsSpecialMode())
				{
				}
			}
		}
		else
		{
			// Outside special modes, a ball stopping inside fourRadius queues no event here. In
			// special modes, the largest reached radius sets 3, 2 or 1 runs, and anything under
			// singleRadius scores nothing.
			if(GameManager.Instance.IsSpecialMode())
			{
				if(distance >= trippleRadius)
				{
					EventManager.Instance.QueueEvent(_triple);
					GameMechanics.Instance.RunsScoredForTheBall = 3;
				}
				else if(distance >= doubleRadius)
				{
					EventManager.Instance.QueueEvent(_double);
					GameMechanics.Instance.RunsScoredForTheBall = 2;
				}
				else if(distance >= singleRadius)
				{
					EventManager.Instance.QueueEvent(_single);
					GameMechanics.Instance.RunsScoredForTheBall = 1;
				}
			}
		}

	}	
	/// <summary>
	/// Draws the four scoring rings around the center so the radii can be tuned in the editor.
	/// </summary>
	void OnDrawGizmos()
	{
		DebugDraw.DrawCircle(scoringCenter.position, singleRadius, Vector3.up, 50, Color.white);
		DebugDraw.DrawCircle(scoringCenter.position, doubleRadius, Vector3.up, 50, Color.yellow);
		DebugDraw.DrawCircle(scoringCenter.position, trippleRadius, Vector3.up, 50, Color.blue);
		DebugDraw.DrawCircle(scoringCenter.position, fourRadius, Vector3.up, 50, Color.red);
	}

	/// <summary>
	/// EventManager may already be destroyed during teardown, so it is checked before the listener
	/// is removed.
	/// </summary>
	void OnDisable()
	{
		if(EventManager.Instance)
			EventManager.Instance.RemoveListener<ScoredRunEvent>(OnScoreRun);

	}
	
}

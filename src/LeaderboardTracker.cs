using System.Collections.Generic;
using UnityEngine;
using MeldeLia;
using SimpleJSON;
using System;

[Serializable]
public class LeaderBoard
{
	public string leaderboardID;
	public long score;

	public LeaderBoard(string _leaderboardID, long _score)
	{
		leaderboardID = _leaderboardID;
		score = _score;
	}
}

public class LeaderboardTracker : SingleTon<LeaderboardTracker>
{
	public Dictionary<string, string> leaderboards = new Dictionary<string,string>();

	// Use this for initialization
	void Awake ()
	{
		DoNotDestroyOnLoad = true;
		InitializeData();
	}

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

	void InitializeData()
	{
		TextAsset bindata = Resources.Load("JSONData/LeaderboardIds") as TextAsset;
		
		if(bindata && !string.IsNullOrEmpty(bindata.text))
		{
			var NODE = JSON.Parse(bindata.text);
			if(NODE.Count > 0)
			{
				for(int i = 0; i < NODE.Count; i++)
				{
					// Element 1 is the key, element 2 the id; duplicate keys throw from
					// Dictionary.Add.
					leaderboards.Add(NODE[i][1], NODE[i][2]);					
				}
			}
		}
	}

	/// <summary>
	/// Tracks the LeaderBoard and posts the highest score.
	/// </summary>
	/// <param name="leaderboardName">Leaderboard name.</param>
	/// <param name="Score">Score.</param>
	public void TrackLeaderBoard(string leaderboardName, int Score)
	{
		// We do not validate further when the passed key do not exists in the leaderboards table.
		if(!leaderboards.ContainsValue(leaderboardName))
			return;

		// Nothing is posted when no PrivadorGPGS instance exists.
		if(PrivadorGPGS.GetInstance())
			StartCoroutine(PrivadorGPGS.GetInstance().PostToLeaderBoards(leaderboardName, Score));
	}


}

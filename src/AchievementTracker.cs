using System.Collections.Generic;
using UnityEngine;
using MeldeLia;
using SimpleJSON;

[System.Serializable]
public class NonIncremantalAchievement
{
	public string achievementID;
	public double progress;

	public NonIncremantalAchievement(string _achievementID, double _progress)
	{
		achievementID = _achievementID;
		progress = _progress;
	}
}

[System.Serializable]
public class IncremantalAchievement
{
	public string achievementID;
	public int steps;

	public IncremantalAchievement(string _achievementID, int _steps)
	{
		achievementID = _achievementID;
		steps = _steps;
	}
}

public class AchievementTracker : SingleTon<AchievementTracker>
{
	public const string jsonFilePath = "JSONData/Achievements";
	public Dictionary<string, string> achievemnts = new Dictionary<string,string>();

	/// <summary>
	/// True once at least one entry was loaded from the JSON; an empty or missing file leaves this
	/// false.
	/// </summary>
	public bool AchivementsInitialized
	{
		get { return achievemnts.Count > 0; }
	}

	void Awake()
	{
		InitializeAchievemnts();
		DoNotDestroyOnLoad = true;

		if(!AchivementsInitialized)
		{
			Debug.LogError("Achievement data could not get initilized for some reasons, hence Achievements cannot be tracked...", this);
		}
	}

	/// <summary>
	/// Tracks the achievement, for non-incremental achievements, isIncremental is to be false and for gradual achievements this is needed to be true.
	/// </summary>
	/// <param name="achievementName">Achievement name.</param>
	/// <param name="isIncremental">If set to <c>true</c> is incremental.</param>
	public void TrackAchievement(string achievementName, bool isIncremental)
	{
		// We do not validate further when the passed key do not exists in the achievemnts table.
		if(!achievemnts.ContainsValue(achievementName))
			return;

		if(string.IsNullOrEmpty(achievementName))
		{
			Debug.LogError("Cannot Unlock achievement ["+ achievementName + "] it is not available.");
			return;
		}

		// The tracker only forwards calls; the request is dropped when no PrivadorGPGS has woken
		// yet.
		PrivadorGPGS G = PrivadorGPGS.GetInstance();

		if(G != null)
		{
			if(isIncremental)
				StartCoroutine(G.IncrementAchievement(achievementName));
			else
				StartCoroutine(G.UnlockAchievement(achievementName));
		}
		else
		{
			Debug.LogWarning("Could not get MeldeLia.PrivadorGPGS Instance, hence cannot unlock Achievement.");
		}
	}

	void InitializeAchievemnts()
	{
		TextAsset bindata = Resources.Load(jsonFilePath) as TextAsset;

		if(bindata && !string.IsNullOrEmpty(bindata.text))
		{
			var NODE = JSON.Parse(bindata.text);
			if(NODE.Count > 0)
			{
				for(int i = 0; i < NODE.Count; i++)
				{
					// Each JSON entry's element 1 becomes the key and element 2 the value; a
					// repeated key throws and stops loading the rest.
					achievemnts.Add(NODE[i][1], NODE[i][2]);	
				}
			}
		}
	}
}

/*
 * Loads difficulty tuning values from JSON. The PlayerPrefs cache is tried first, then a bundled
 * Resources file, and a web copy is then fetched in the background. Every successful parse stores
 * the Easy and Hard nodes and rewrites the cache. GetParamterValue reads a float by difficulty and
 * by eType name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

public class GameParameters : MonoBehaviour {

	private static GameParameters _instance;
	public enum eType
	{
		AIGood = 0,
		AIPerfect = 1,
		AILate = 2,
		TimingGood = 3,
		TimingPerfect = 4,
	}

	const string FILE_NAME = "gdiffcric";
	const string prefKey = "gdrx_v_1_#$";

	public static GameParameters Instance
	{
		get {
			return _instance;
		}
	}

	int currentVersion = 0;


	bool isLoaded = false;
	public bool IsLoaded { get { return isLoaded; } }

	string link = "http://static.cricketstudio.example/CricGame16/gdiffcric.json" ;
	string filePath = string.Empty;
	SimpleJSON.JSONNode[] parameters;



	// Use this for initialization
	void Awake () 
	{
		_instance = this;

		// One slot per GameDiffulty value, indexed by the enum's integer value.
		parameters = new SimpleJSON.JSONNode[System.Enum.GetNames (typeof(Privador.GameConsts.Enums.GameDiffulty)).Length];

		string playerPref = PlayerPrefs.GetString (prefKey, string.Empty);
		isLoaded = RetrieveValues (playerPref);
		if (!isLoaded) 
		{
			isLoaded = LoadLocalFile ();
			if (isLoaded) 
			{
				Debug.Log ("=================== UPDATED FROM RESOURCES FOLDER ====================");
			}
		}
		else
			Debug.Log ("=================== UPDATED FROM PLAYER PREFS ====================");

		StartCoroutine ("ReadFromWebLink");
	}

	bool LoadLocalFile()
	{
		TextAsset text = Resources.Load ("GameData/" + FILE_NAME) as TextAsset;
		if (text != null  && !string.IsNullOrEmpty(text.text) )
		{
			return RetrieveValues (text.text);
		}
		return false;
	}

	/// <summary>
	/// Returns defaultVal when the parameters array or that difficulty's node is missing. Otherwise
	/// it reads the key that matches the eType name, for example "AIPerfect".
	/// </summary>
	public float  GetParamterValue(Privador.GameConsts.Enums.GameDiffulty mode , eType type , float defaultVal = 0.0f )
	{
		float retVal = defaultVal;
		int modeIndex = (int)mode;
		if (parameters != null) 
		{
			if (parameters [modeIndex] != null)
				return parameters [modeIndex] [type.ToString ()].AsFloat;
		}

		return retVal;
	}

	/// <summary>
	/// Succeeds only when both "Easy" and "Hard" exist, and only then caches the text. Easy is
	/// stored before Hard is checked, so text without Hard still replaces the Easy node but returns
	/// false.
	/// </summary>
	bool RetrieveValues(string text)
	{
		string jsonTextString = text;
		if (!string.IsNullOrEmpty (jsonTextString)) 
		{
			JSONNode node = JSONNode.Parse(jsonTextString);
			if (node.Keys.Contains ("Version") ) 
				currentVersion = node ["Version"].AsInt;
			
			if (node.Keys.Contains ("Easy"))
				parameters [(int)Privador.GameConsts.Enums.GameDiffulty.Easy] = node ["Easy"];
			else
				return false;
			
			if (node.Keys.Contains ("Hard"))
				parameters [(int)Privador.GameConsts.Enums.GameDiffulty.Hard] = node ["Hard"];
			else
				return false;
			
			PlayerPrefs.SetString (prefKey, jsonTextString);
			return true;
		}
		return false;
	}
	/// <summary>
	/// Fetches only when the link contains "://". An error leaves result empty, so the values
	/// already loaded stay in place.
	/// </summary>
	public IEnumerator ReadFromWebLink()
	{
			string result = string.Empty;

			if (link.Contains ("://")) 
			{
				WWW onlineText = new WWW (link);
				yield return onlineText;

				if (string.IsNullOrEmpty (onlineText.error)) 
				{
					result = onlineText.text;
				}
			}


			if (!string.IsNullOrEmpty (result))
			{
				bool changes =  RetrieveValues (result);
				if(changes)
					Debug.Log ("=================== UPDATED FROM WEB LINK ====================");

			}
	}
}

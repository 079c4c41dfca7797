/*
 * Downloads a version-control JSON and applies what it says at startup: it decides whether the app
 * needs a forced or an optional update, reads the coming-soon popup settings, passes ad priorities
 * to AdManager, and refreshes cached data files. Awake builds the URLs and starts the GetVersionNo
 * coroutine, which parses the response and writes its results into the BundleVersionInfo singleton
 * for UI code to read later. Each FileVersionControl compares a version stored in PlayerPrefs with
 * the server's version and, if it is older, downloads the file into persistentDataPath/GameData
 * using a coroutine started on the checker. Update polls those entries until all of them report
 * done. Timeouts and download errors also set the done flags, so code that polls them still sees
 * completion when a request fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using System;
using System.Globalization;
using PluginManager;
using SimpleJSON;

public class BundleVersionChecker : MonoBehaviour
{

	/// <summary>
	/// Assigned in Awake and null before it. FileVersionControl goes through it to start
	/// coroutines, so file checks depend on Awake having run.
	/// </summary>
	private static BundleVersionChecker _instance = null;
	public static BundleVersionChecker Instance { get { return _instance; } }

	/// <summary>
	/// Built in Awake from DomainName and the project path, then read by GetVersionNo; the image
	/// URL is read by GetVersionInfoBG.
	/// </summary>
	private string VERSION_CONTROL_LINK = string.Empty;
	private string VERSION_CONTROL_IMAGE = string.Empty;

    /// <summary>
    /// When true, Awake points both URLs at the "Testing" folder instead of a version folder, and
    /// the flag is also passed on to DownloadManager.
    /// </summary>
    public bool isTestJson = false;

    public const string DomainName = "http://static.cricketstudio.example/";
    public const string PelrirenDomainName = "http://static.cricketstudio.example/pelriren/";

    /// <summary>
    /// Filled from Application.version in Awake and compared segment by segment with the server
    /// numbers in CompareVersions.
    /// </summary>
    string CurrentVersion = string.Empty;

    private string PelrirenCurrentVersion = "11.7";
    /// <summary>
    /// Folder segment of the non-test path: DomainName + "Srilankan/" + "" + "VersionControl/" +
    /// "2.9" + "/versionControl.json".
    /// </summary>
    private string SrilankaCurrentVersion = "2.9";
    private string RalvozoCurrentVersion = "2.6";

    /// <summary>
    /// Opened by OpenAppURL and copied into BundleVersionInfo at the end of GetVersionNo.
    /// Check_StringsAreEmpty logs an error when they are empty.
    /// </summary>
    public string ANDROID_STORE_LINK = string.Empty;
	public string IOS_STORE_LINK = string.Empty;

	/// <summary>
	/// Stay null until the JSON supplies curVersion or forceUpdateVersion. VersionCompare does
	/// nothing unless both have a value.
	/// </summary>
	private static float? _serverCurrentVersion;
	private static float? _serverForceUpdateVersion;

	/// <summary>
	/// Replaced by the server's updateMessage. SetPopupText shows it only when no background sprite
	/// was loaded.
	/// </summary>
	private string _serverUpdateMessage = "NEW VERSION IS AVAILABLE";

	/// <summary>
	/// Set from "loadImage". When true, VersionCompare downloads the background image before it
	/// records the update, instead of recording it at once.
	/// </summary>
	private bool _loadImageFromServer = false;
	private Sprite popUpBg_sprite;

	private bool _loadComingSoonImageFromServer = false;
	private Sprite comingsoon_popUpBg_sprite;

	/// <summary>
	/// Set true when the app is current, when the check is off or fails, or when the user presses
	/// Skip. A forced update leaves it false.
	/// </summary>
	public bool IsVersionCheckDone { get; set; }

	/// <summary>
	/// Filled in Awake, given server data by AssignFileVersionData, and polled by Update.
	/// </summary>
	private FileVersionControl[] fileNames_VersionControl;
	/// <summary>
	/// FORCEUPDATE hides the popup's Skip button and UPDATEINFO shows it. OnEscape only closes the
	/// popup while Skip is visible.
	/// </summary>
	public enum UpdateType
	{
		FORCEUPDATE = 0,
		UPDATEINFO = 1,
	}

	void Awake()
	{
		_instance = this;

        // Pushed to DownloadManager first, so it sees the same test flag this object uses for its
        // own URLs.
        SingleTon<DownloadManager>.Instance.IsTestJson = isTestJson;

        CurrentVersion = Application.version;

		// Each constructor reads that file's stored version from PlayerPrefs, using the FileName
		// value's name as the key.
		fileNames_VersionControl = new FileVersionControl[] 
		{
			new FileVersionControl("TeamProps", FileName.TeamProps),
			new FileVersionControl("PlayerProps", FileName.PlayerProps),
			new FileVersionControl("DailyRewards", FileName.DailyRewards),
			new FileVersionControl("ChallengeModePlayers", FileName.ChallengeModePlayers),
		};

		string teamPath = string.Empty;
		string projectVersion = "0";
		if (isTestJson)
		{
			projectVersion = "Srilankan/"+teamPath+"VersionControl/Testing";
		}
		else
		{
			projectVersion = "Srilankan/"+teamPath+"VersionControl/"+ SrilankaCurrentVersion;
		}
        if (projectVersion.Equals ("0")) 
		{
			Debug.LogError ("BundleVersionChecker - projectVersion is still zero !!");
		}
		VERSION_CONTROL_LINK = DomainName + projectVersion + "/versionControl.json";
		VERSION_CONTROL_IMAGE = DomainName + projectVersion + "/versionControl_Image.png";
		
		Check_StringsAreEmpty ();


		StartCoroutine ("GetVersionNo");
	}

	/// <summary>
	/// Polls every frame until the shared flag is set. The loop sets isFilesDone only while every
	/// entry so far is complete and stops at the first incomplete one, so the flag is raised only
	/// when all four are done. Timeouts elsewhere can set the same flag earlier.
	/// </summary>
	private void Update()
	{

		if (BundleVersionInfo.Instance.IsFilesVersionCheckDone)
			return;

		bool isFilesDone = false;
		for (int index = 0; index < fileNames_VersionControl.Length; index++) 
		{
			if (fileNames_VersionControl [index].isVersionCheckCompleted == false) 
			{
				isFilesDone = false;
				break;
			}
			else
				isFilesDone = true;
		}

		if (isFilesDone)
		{
			BundleVersionInfo.Instance.IsFilesVersionCheckDone = true;
		}

	}

	/// <summary>
	/// Waits up to about ten seconds of frame time for the JSON, then reads, in order: the build
	/// block, the optional file versions, the ad priorities, the platform's update and coming-soon
	/// settings, and the extra item lists. The file checks and store links are applied whatever the
	/// update result is.
	/// </summary>
	IEnumerator GetVersionNo() 
	{ 
		WWW www = new WWW(VERSION_CONTROL_LINK);
		float elapsedTime = 0.0f;


		//Waiting until the download is done
		while (!www.isDone)
		{
			elapsedTime += Time.deltaTime;
			if (elapsedTime > 10.0f)
			{
				Debug.Log("BundleVersionChecker : Version Check Timeout!");

				IsVersionCheckDone = true;
				BundleVersionInfo.Instance.IsFilesVersionCheckDone = true;
				break;
			}

			yield return null;
		}

		// Covers both the timeout break, where the request is still not done, and a finished
		// request that reported an error. Both paths mark the version and file checks complete.
		if (!www.isDone || !string.IsNullOrEmpty(www.error))
		{
			Debug.Log(string.Format("BundleVersionChecker : Fail to retrive Version Info!\n{0}", www.error));

			IsVersionCheckDone = true;
			BundleVersionInfo.Instance.IsFilesVersionCheckDone = true;
			yield break;
		}

		string response = www.text;

		// MiniJSON builds a dictionary tree that the rest of the method reads. The same text is
		// parsed again with SimpleJSON below, only for the ad section.
		Dictionary<string, object> deserializedJASONString = MiniJSON.Json.Deserialize(response) as Dictionary<string, object>;
		Dictionary<string, object> buildVersionInfo;
		// If "build" is missing, the method stops here and leaves both done flags as they were.
		if (deserializedJASONString.ContainsKey("build"))
		{
			buildVersionInfo = deserializedJASONString["build"] as Dictionary<string, object>;
		}
		else
		{
			Debug.LogError("BundleVersionChecker - 'build' Key not found in JSon file");
			yield break;
		}

		// On any platform not listed in the switch it stays empty. Every later ContainsKey then
		// fails, checkUpdate stays false, IsVersionCheckDone becomes true, and only the file
		// versions and store links are applied.
		Dictionary<string, object> platformSpecificVersionInfo = new Dictionary<string, object>();
		Dictionary<string, object> filesVersionInfo = null;
		// Optional. Null makes AssignFileVersionData return at once.
		if (deserializedJASONString.ContainsKey("filesVersion"))
		{
			filesVersionInfo = deserializedJASONString["filesVersion"] as Dictionary<string, object>;
		}

        // The ad section is turned back into JSON text, cached in PlayerPrefs under "AdsPriority",
        // and handed to AdManager.Init.
        var adsJson = JSON.Parse(response);
        if (adsJson.IsKeyExists("adNetworksSelectionAndPriority"))
        {
            var data = adsJson["adNetworksSelectionAndPriority"].ToString();
            PlayerPrefs.SetString("AdsPriority", adsJson["adNetworksSelectionAndPriority"].ToString());
            AdManager.Instance.Init(data);
        }

		switch (Application.platform)
		{
			case RuntimePlatform.Android:
				platformSpecificVersionInfo = buildVersionInfo["android"] as Dictionary<string, object>;
				break;
			case RuntimePlatform.IPhonePlayer:
				platformSpecificVersionInfo = buildVersionInfo["ios"] as Dictionary<string, object>;
				break;
			case RuntimePlatform.WindowsEditor:
			case RuntimePlatform.OSXEditor:
				platformSpecificVersionInfo = buildVersionInfo["android"] as Dictionary<string, object>;
				break;
		}

		bool checkUpdate = false;
		if (platformSpecificVersionInfo.ContainsKey("updateCheck"))
		{
			// Flags arrive as numbers: 1 becomes Int16 1 and then true, and 0 becomes false.
			checkUpdate = Convert.ToBoolean(Convert.ToInt16(platformSpecificVersionInfo["updateCheck"]));
		}

        bool checkComingSoon = false;
        if (platformSpecificVersionInfo.ContainsKey("comingSoonCheck"))
        {
            checkComingSoon = Convert.ToBoolean(Convert.ToInt16(platformSpecificVersionInfo["comingSoonCheck"]));
        }

		Debug.Log("BundleVersionChecker : Update Check is: " + checkUpdate);
		if (checkUpdate)
		{
            if (platformSpecificVersionInfo.ContainsKey("curVersion"))
            {
                // InvariantCulture makes "2.9" parse with a dot whatever the device locale is.
                _serverCurrentVersion = Convert.ToSingle(platformSpecificVersionInfo["curVersion"], CultureInfo.InvariantCulture);
            }

            if (platformSpecificVersionInfo.ContainsKey("forceUpdateVersion"))
            {
                _serverForceUpdateVersion = Convert.ToSingle(platformSpecificVersionInfo["forceUpdateVersion"], CultureInfo.InvariantCulture);
            }

            if (platformSpecificVersionInfo.ContainsKey("updateMessage"))
            {
                _serverUpdateMessage = Convert.ToString(platformSpecificVersionInfo["updateMessage"]);
                BundleVersionInfo.Instance.versionUpdateMessage = _serverUpdateMessage;
            }

            if (platformSpecificVersionInfo.ContainsKey("loadImage"))
            {
                _loadImageFromServer = Convert.ToBoolean(Convert.ToInt16(platformSpecificVersionInfo["loadImage"]));
            }

            // Runs after all the fields above are read, because it depends on _loadImageFromServer
            // and the two version values.
            VersionCompare();
        }
		else
		{
			Debug.Log("BundleVersionChecker : Version check is off on server");
			IsVersionCheckDone = true;
		}

        // Handled separately from the update check, so the coming-soon popup can be enabled while
        // the update check is off.
        if (checkComingSoon)
        {

            if (platformSpecificVersionInfo.ContainsKey("comingSoonVersionNumber"))
            {
                BundleVersionInfo.Instance.comingSoonVersionNum = Convert.ToInt16(platformSpecificVersionInfo["comingSoonVersionNumber"]);
            }

            if (platformSpecificVersionInfo.ContainsKey("comingSoonMessage"))
                BundleVersionInfo.Instance.comingSoonMessage = Convert.ToString(platformSpecificVersionInfo["comingSoonMessage"]);

            if (platformSpecificVersionInfo.ContainsKey("loadComingSoonImage"))
            {
                _loadComingSoonImageFromServer = Convert.ToBoolean(Convert.ToInt16(platformSpecificVersionInfo["loadComingSoonImage"]));
            }

            string comingSoonURL = string.Empty;
            if (platformSpecificVersionInfo.ContainsKey("comingSoonImageURL"))
            {
                comingSoonURL = Convert.ToString(platformSpecificVersionInfo["comingSoonImageURL"]);
            }
            // The image download runs on its own. SetComingSoonInfo below is called without
            // waiting for the texture.
            if (_loadComingSoonImageFromServer)
            {
                if (!string.IsNullOrEmpty(comingSoonURL))
                {
                    IEnumerator coroutine = GetComingSoonInfoBG(comingSoonURL);
                    StartCoroutine(coroutine);
                }
                else
                {
                    Debug.LogError("BundleVersionChecker : ComingSoon check URL is empty on server");
                }
            }

            BundleVersionInfo.Instance.SetComingSoonInfo(checkComingSoon);

        }
        else
        {
            Debug.Log("BundleVersionChecker : ComingSoon check is off on server");
        }

		AssignFileVersionData (filesVersionInfo);

		// These values are stored as raw JSON objects. Other code reads them through
		// BundleVersionInfo's getters.
		if (platformSpecificVersionInfo.ContainsKey("offerPeriodStoreItems"))
			BundleVersionInfo.Instance.SetOfferPeriodItems(platformSpecificVersionInfo["offerPeriodStoreItems"]);

		if (platformSpecificVersionInfo.ContainsKey("buttonsToDisableByDefaultEnabled"))
			BundleVersionInfo.Instance.SetButtonsToDisableItems(platformSpecificVersionInfo["buttonsToDisableByDefaultEnabled"]);

		if (platformSpecificVersionInfo.ContainsKey("buttonsToEnableByDefaultDisabled"))
			BundleVersionInfo.Instance.SetButtonsToEnableItems(platformSpecificVersionInfo["buttonsToEnableByDefaultDisabled"]);

		BundleVersionInfo.Instance.ANDROID_STORE_LINK = ANDROID_STORE_LINK;
		BundleVersionInfo.Instance.IOS_STORE_LINK = IOS_STORE_LINK;
	}

	/// <summary>
	/// The force threshold is checked first, so an app below both thresholds gets FORCEUPDATE.
	/// Example with force 2.6 and current 2.9: app "2.5" is forced, "2.7" gets UPDATEINFO, and
	/// "2.9" is the latest. When an update is found, IsVersionCheckDone stays false until the user
	/// presses Skip.
	/// </summary>
	private void VersionCompare()
	{
		if (_serverForceUpdateVersion != null && _serverCurrentVersion != null) 
		{
			if (CompareVersions (CurrentVersion, _serverForceUpdateVersion.Value) < 0) 
			{
                 
                UpdateType typeOfUpdate = UpdateType.FORCEUPDATE;
				if (_loadImageFromServer) 
				{
					IEnumerator coroutine = GetVersionInfoBG (typeOfUpdate);
					StartCoroutine (coroutine);
				} 
				else {
					BundleVersionInfo.Instance.SetUpdateInfo (true, typeOfUpdate);
				}
			} 
			else if (CompareVersions (CurrentVersion, _serverCurrentVersion.Value) < 0) 
			{
				UpdateType typeOfUpdate = UpdateType.UPDATEINFO;
				if (_loadImageFromServer) 
				{
					IEnumerator coroutine = GetVersionInfoBG (typeOfUpdate);
					StartCoroutine (coroutine);
				} 
				else 
				{
					BundleVersionInfo.Instance.SetUpdateInfo (true, typeOfUpdate);
				}
			}
			else 
			{
				Debug.Log("BundleVersionChecker : This is the Latest version");
				IsVersionCheckDone = true;
			}
		}
	}

	/// <summary>
	/// Splits both values at dots and compares them as integers one segment at a time. A missing or
	/// non-numeric segment counts as 0. Returns -1, 0 or 1. Examples: "2.10" against 2.9 compares
	/// 10 with 9 and returns 1; "1.2.3" against 1.2 compares 3 with 0 and returns 1.
	/// </summary>
	private static int CompareVersions(string appVersion, float serverVersion)
	{
		string[] a = appVersion.Split ('.');
		string[] b = serverVersion.ToString (CultureInfo.InvariantCulture).Split ('.');
		int count = Math.Max (a.Length, b.Length);
		for (int i = 0; i < count; i++)
		{
			int x = 0, y = 0;
			if (i < a.Length)
				int.TryParse (a[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out x);
			if (i < b.Length)
				int.TryParse (b[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out y);
			if (x != y)
				return x < y ? -1 : 1;
		}
		return 0;
	}

	/// <summary>
	/// For each known file whose tag is present, copies the server version and url into the entry
	/// and runs CheckVersion. An entry whose tag is missing is logged and stays incomplete, so
	/// Update's poll does not see all files done through that entry.
	/// </summary>
	private void AssignFileVersionData(Dictionary<string, object> jsonNode)
	{
		if (jsonNode == null)
			return;

		for (int index = 0; index < fileNames_VersionControl.Length; index++) 
		{
			
			if (jsonNode.ContainsKey (fileNames_VersionControl[index].jsonTag)) 
			{
				Dictionary<string, object> versionDetails = jsonNode [fileNames_VersionControl[index].jsonTag] as Dictionary<string, object>;

				// Both "version" and "url" must exist inside each file's block.
				fileNames_VersionControl [index].serverVersion = Convert.ToInt32( versionDetails ["version"] );
				fileNames_VersionControl[index].url = versionDetails["url"].ToString();

				fileNames_VersionControl [index].CheckVersion ();
			} 
			else
			{
				Debug.LogError ("FILEVERSIONCONTROL : File version info not found for : " + fileNames_VersionControl [index].jsonTag);
				continue;
			}
		}
	}

	/// <summary>
	/// Copies the optional Banner, Interstitial and VideoAds lists into AdNetworksInfo as string
	/// lists, and marks it done even when none of the lists are present. Each element is cast to
	/// string, so a non-string entry throws.
	/// </summary>
	private void AssignAdNetworkPriority(Dictionary<string, object> jsonNode)
	{
		if (jsonNode == null)
			return;

		if (jsonNode.ContainsKey ("Banner")) 
		{
			List<object> bannerPriority = jsonNode ["Banner"] as List<object>;
			
			List<string> sequenceList = new List<string> ();
			for (int index = 0; index < bannerPriority.Count; index++)
			{
				sequenceList.Add ((string)bannerPriority [index]);
			}

			AdNetworksInfo.Instance.BannerAdsPriority = sequenceList;
		}

		if (jsonNode.ContainsKey ("Interstitial")) 
		{
			List<object> interstitialPriority = jsonNode ["Interstitial"] as List<object>;
			List<string> sequenceList = new List<string> ();
			for (int index = 0; index < interstitialPriority.Count; index++)
			{
				sequenceList.Add ((string)interstitialPriority [index]);
			}

			AdNetworksInfo.Instance.InterstitialAdsPriority = sequenceList;
			
		}

		if (jsonNode.ContainsKey ("VideoAds")) 
		{
			List<object> videoAdsPriority = jsonNode ["VideoAds"] as List<object>;
			
			List<string> sequenceList = new List<string> ();
			for (int index = 0; index < videoAdsPriority.Count; index++)
			{
				sequenceList.Add ((string)videoAdsPriority [index]);
			}

			AdNetworksInfo.Instance.VideoAdsPriority = sequenceList;
			
		}

		AdNetworksInfo.Instance.IsGettingProperlyDone = true;
	}

	/// <summary>
	/// Downloads the update background with the same ten-second limit. SetUpdateInfo runs at the
	/// end whether or not a texture arrived, so the popup can still fall back to the text message.
	/// </summary>
	IEnumerator GetVersionInfoBG(UpdateType type)
	{
		float elapsedTime = 0.0f;

		WWW www_Texture = new WWW(VERSION_CONTROL_IMAGE);
		//Waiting until the download is done
		while (!www_Texture.isDone)
		{
			elapsedTime += Time.deltaTime;
			if (elapsedTime > 10.0f)
			{
				Debug.Log("VersionInfoBG  Timeout!");
				break;
			}

			yield return null;
		}

		if (!www_Texture.isDone || !string.IsNullOrEmpty(www_Texture.error))
		{
			Debug.Log(string.Format("Fail to retrive VersionInfoBG !\n{0}", www_Texture.error));
		}

		if (www_Texture.isDone)
		{
			string response = www_Texture.text;
			Texture2D tex = www_Texture.texture;
			if (tex != null)
			{
				Rect rect = new Rect(0, 0, tex.width, tex.height);
				// The sprite covers the whole texture, with its pivot at the bottom-left corner.
				popUpBg_sprite = Sprite.Create(tex, rect, new Vector2(0.0f, 0.0f));
				BundleVersionInfo.Instance.versionInfotexture = tex;
			}	
		}
		BundleVersionInfo.Instance.SetUpdateInfo(true, type);
	}

	/// <summary>
	/// Same download pattern for the coming-soon image, but it only stores the texture. The popup
	/// flag was already set by GetVersionNo.
	/// </summary>
	IEnumerator GetComingSoonInfoBG(string imageURL)
	{
		float elapsedTime = 0.0f;

		WWW www_Texture = new WWW(imageURL);
		//Waiting until the download is done
		while (!www_Texture.isDone)
		{
			elapsedTime += Time.deltaTime;
			if (elapsedTime > 10.0f)
			{
				Debug.Log("ComingSoonInfoBG  Timeout!");
				break;
			}

			yield return null;
		}

		if (!www_Texture.isDone || !string.IsNullOrEmpty(www_Texture.error))
		{
			Debug.Log(string.Format("Fail to retrive ComingSoonInfoBG !\n{0}", www_Texture.error));
		}

		if (www_Texture.isDone)
		{
			string response = www_Texture.text;
			Texture2D tex = www_Texture.texture;
			if (tex != null)
			{
				Rect rect = new Rect(0, 0, tex.width, tex.height);
				comingsoon_popUpBg_sprite = Sprite.Create(tex, rect, new Vector2(0.0f, 0.0f));
				BundleVersionInfo.Instance.comingSoonInfotexture = tex;
			}	
		}
	}

	/// <summary>
	/// Set by DisplayPopup and read by OnEscape.
	/// </summary>
	private GameObject versionCheckerPopup, skipBtn;
	/// <summary>
	/// Finds the popup by name under the UI manager. It needs child objects named "BG",
	/// "Message_Txt", "UpdatePopup" and "Skip". A loaded sprite replaces the background and hides
	/// the text; without one, the server message is shown.
	/// </summary>
	void DisplayPopup(UpdateType type)
	{

		Transform uiManagerTransform = Privador.UI.UIScreenManager.Instance.gameObject.transform;
        versionCheckerPopup = GlobalHelper.FindChildGameObject(uiManagerTransform, "VersionChecker_SriLanka", true);

		AddButtonClickListner (versionCheckerPopup);

		if (popUpBg_sprite != null)
		{
			GameObject backGround = GlobalHelper.FindChildGameObject (versionCheckerPopup.transform, "BG", true);
			backGround.GetComponent<Image> ().sprite = popUpBg_sprite;

			GameObject message = GlobalHelper.FindChildGameObject (versionCheckerPopup.transform, "Message_Txt", true);
			message.SetActive (false);
		}
		else
		{
			GameObject message = GlobalHelper.FindChildGameObject (versionCheckerPopup.transform, "Message_Txt", true);
			SetPopupText (message);
		}

		versionCheckerPopup.SetActive (true);
		GameObject backPopUp = GlobalHelper.FindChildGameObject (versionCheckerPopup.transform, "UpdatePopup", true);
		backPopUp.SetActive (true);

		skipBtn = GlobalHelper.FindChildGameObject (versionCheckerPopup.transform, "Skip", true);

		switch ( type )
		{
			case UpdateType.FORCEUPDATE:
			{
				skipBtn.SetActive (false);
				break;
			}
			case UpdateType.UPDATEINFO:
			{
				skipBtn.SetActive (true);
				break;
			}
		}
	}

	/// <summary>
	/// Routes clicks by the button's GameObject name. Names not listed here are ignored.
	/// </summary>
	void OnClick(Button button)
	{
		switch (button.name)
		{
			case "ForceUpdate":
			{
				OpenAppURL ();
				break;
			}
			case "Skip":
			{
				// Skip hides the popup and also ends the version check. Close only hides it.
				OnEscape ();
				IsVersionCheckDone = true;
				Debug.Log ("Skipped the Update message");
				break;
			}
			case "Close":
			{
				OnEscape ();
				break;
			}
		}
	}

	/// <summary>
	/// Editors map by host: the Windows editor opens the Android link and the macOS editor opens
	/// the iOS link.
	/// </summary>
	void OpenAppURL()
	{
		switch (Application.platform)
		{
			case RuntimePlatform.WindowsEditor:
			case RuntimePlatform.Android:
			{
				Application.OpenURL (ANDROID_STORE_LINK);
				break;
			}
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.OSXEditor:
			{
				Application.OpenURL (IOS_STORE_LINK);
				break;
			}
			default:
			{
				Debug.LogError ("Unknown Platform");
				break;
			}
		}
	}

	/// <summary>
	/// Only logs. Awake goes on even when a value is empty.
	/// </summary>
	void Check_StringsAreEmpty()
	{
		if (string.IsNullOrEmpty (CurrentVersion))
		{
			Debug.LogError ("Current Version is not set !!!!");
		}

		if (string.IsNullOrEmpty (VERSION_CONTROL_LINK))
		{
			Debug.LogError ("VersionControlLink is not set !!!!");
		}

		if (string.IsNullOrEmpty (ANDROID_STORE_LINK))
		{
			Debug.LogError ("ANDROID_STORE_LINK is not set !!!!");
		}

		if (string.IsNullOrEmpty (IOS_STORE_LINK))
		{
			Debug.LogError ("IOS_STORE_LINK is not set !!!!");
		}
	}

	void AddButtonClickListner(GameObject obj)
	{
		var buttons = obj.GetComponentsInChildren<Button> (true);
		foreach (var item in buttons) 
		{
			// A fresh local per iteration, so each lambda captures its own button.
			var button = item;
			item.onClick.AddListener (() => OnClick (button));
		}
	}

	void SetPopupText(GameObject obj)
	{
		obj.GetComponent<Text> ().text = _serverUpdateMessage;
	}

	/// <summary>
	/// Hides the popup only while Skip is active, so a forced update cannot be dismissed through
	/// Close or this method.
	/// </summary>
	void OnEscape()
	{
		if (skipBtn != null && skipBtn.activeInHierarchy && versionCheckerPopup != null) 
		{
			versionCheckerPopup.SetActive (false);
		}
	}

	/// <summary>
	/// FileVersionControl is not a MonoBehaviour, so it runs its downloads through this object.
	/// </summary>
	public void StartChildCoroutine(IEnumerator coroutine)
	{
		StartCoroutine (coroutine);
	}
}

/// <summary>
/// Plain lazily created singleton. The checker writes to it and other code reads it. It starts with
/// the files flag false and comingSoonVersionNum at -1.
/// </summary>
public class BundleVersionInfo
{
	private static BundleVersionInfo _instance = null;
	public static BundleVersionInfo Instance
	{
		get
		{
		
			if (_instance == null) 
			{
				_instance = new BundleVersionInfo ();
				_instance.IsFilesVersionCheckDone = false;
				_instance.comingSoonVersionNum = -1;
			}
			
			return _instance;
		}
	}

	public bool IsFilesVersionCheckDone { get; set; }

	public string versionUpdateMessage;
	public Texture2D versionInfotexture;

	//Update Info
	private bool canShowUpdatePopup = false;
	//Forceful update Info
	private BundleVersionChecker.UpdateType updateType;
	public string ANDROID_STORE_LINK = string.Empty;
	public string IOS_STORE_LINK = string.Empty;


	//Coming Soon Info
	public string comingSoonMessage;
	public Texture2D comingSoonInfotexture;

    public int comingSoonVersionNum;

    bool canShowComingSoonPopup = false;

	public void SetUpdateInfo(bool showPopup, BundleVersionChecker.UpdateType updateType)
	{
		canShowUpdatePopup = showPopup;
		this.updateType = updateType;
	}
	public void GetUpdateInfo(out bool showPopup, out BundleVersionChecker.UpdateType typeOfUpdate)
	{
		showPopup = canShowUpdatePopup;
		typeOfUpdate = this.updateType;
	}

    public void SetComingSoonInfo(bool showPopup)
    {
        canShowComingSoonPopup = showPopup;
    }
    /// <summary>
    /// True only when the popup is enabled and the version stored in PlayerPrefs (default 0) is
    /// below the server number. Example: stored 3 and server 4 gives true; stored 4 gives false.
    /// With the default -1, 0 &lt; -1 is false.
    /// </summary>
    public bool ComingSoonPopupRequired()
    {
        bool isRequired = false;
        if (canShowComingSoonPopup)
        {
            int lastShownVersion = PlayerPrefs.GetInt(PlayerPerfrences.comingSoonLastShowenVersion.ToString(), 0);
            if (lastShownVersion < comingSoonVersionNum)
            {
                isRequired = true;
            }
        }

        return isRequired;
    }

	private object offerPeriodItems;
	public void SetOfferPeriodItems(object items)
	{
		offerPeriodItems = items;
	}
	public object GetOfferItems()
	{
		return offerPeriodItems;
	}

	private object buttonsToDisableItems;
	public void SetButtonsToDisableItems(object items)
	{
		buttonsToDisableItems = items;
	}
	public object GetButtonsToDisableItems()
	{
		return buttonsToDisableItems;
	}

	private object buttonsToEnableItems;
	public void SetButtonsToEnableItems(object items)
	{
		buttonsToEnableItems = items;
	}
	public object GetButtonsToEnableItems()
	{
		return buttonsToEnableItems;
	}

    /// <summary>
    /// The member's name is used as the PlayerPrefs key through ToString.
    /// </summary>
    public enum PlayerPerfrences
    {
        comingSoonLastShowenVersion = 0
    };


}

/// <summary>
/// Per-file state: localVersion comes from PlayerPrefs (default -1), while serverVersion and url
/// come from the JSON. isVersionCheckCompleted is what Update polls.
/// </summary>
class FileVersionControl
{
	public FileName fileName;
	public int localVersion;
	public int serverVersion;
	public string url;
	public string jsonTag;
	public bool isVersionCheckCompleted = false;

	public FileVersionControl(string jsonVariable, FileName name)
	{
		jsonTag = jsonVariable;
		fileName = name;
		localVersion = PlayerPrefs.GetInt (fileName.ToString (), -1);
	}

	/// <summary>
	/// Makes sure the directory exists and resets localVersion to -1 when the file is missing, so
	/// any server version of 0 or more triggers a fetch. Example: local 3 and server 4 fetches;
	/// local 4 is up to date.
	/// </summary>
	public void CheckVersion()
	{
		string localFilePath = Application.persistentDataPath + "/GameData/";
		CheckDirectory (localFilePath);

		localFilePath += fileName.ToString ();
		CheckFileExistence (localFilePath);

		if (localVersion < serverVersion) 
		{
			Debug.Log ("FILEVERSIONCONTROL : Fetching file, " + fileName);
			
			BundleVersionChecker.Instance.StartChildCoroutine (FetchFile ());
		}
		else 
		{
			Debug.Log ("FILEVERSIONCONTROL : File upto date, " + fileName);
			isVersionCheckCompleted = true;
		}
	}

	/// <summary>
	/// Waits up to about ten seconds, then marks this entry and the shared files flag complete. On
	/// an error or empty text, the stored version is left unchanged, so the next run tries again.
	/// The new version is saved to PlayerPrefs only after the file has been written.
	/// </summary>
	IEnumerator FetchFile()
	{
		WWW file = new WWW(url);
		float elapsedTime = 0.0f;

		//Waiting until the download is done
		while (!file.isDone)
		{
			elapsedTime += Time.deltaTime;
			if (elapsedTime > 10.0f)
			{
				Debug.Log("FILEVERSIONCONTROL : FectingFile Timeout!");

				isVersionCheckCompleted = true;
				BundleVersionInfo.Instance.IsFilesVersionCheckDone = true;
				break;
			}

			yield return null;
		}

		// Yielding a WWW waits until it finishes, so after a timeout break the coroutine still
		// waits for the request before checking it.
		yield return file;

		if (file.error != null && file.error.Length != 0) 
		{
			Debug.Log ("FILEVERSIONCONTROL : Failed to get " + fileName);
		} 
		else if (string.IsNullOrEmpty (file.text)) 
		{
			Debug.Log ("FILEVERSIONCONTROL : File is Empty, " + fileName);
		}
		else 
		{
			WriteIntoLocalFile (file.text);

			Debug.Log ("FILEVERSIONCONTROL : Fecting File Done, " + fileName);

			PlayerPrefs.SetInt (fileName.ToString(), serverVersion);
		}

		isVersionCheckCompleted = true;
	}

	private void WriteIntoLocalFile(string textFromServerFile)
	{
		string localFilePath = Application.persistentDataPath + "/GameData/";
		localFilePath += fileName.ToString ();

		// FileMode.Create replaces any existing copy of the file.
		using (FileStream fs = new FileStream (localFilePath, FileMode.Create))
		{
			using (var tw = new StreamWriter (fs))
			{
				tw.Write (textFromServerFile);
				tw.Close ();
				tw.Dispose();
			}
			fs.Close ();
			fs.Dispose ();

			Debug.Log ("FILEVERSIONCONTROL : Writting File Done, " + fileName);

		}
	}

	/// <summary>
	/// Failures are only logged. A later write to this directory would then throw.
	/// </summary>
	private void CheckDirectory(string filePath)
	{
		try 
		{
			if (!Directory.Exists (filePath)) 
			{
				Directory.CreateDirectory (filePath);
			}
		}
		catch
		{
			Debug.Log ("FILEVERSIONCONTROL : Unable to create Directory, " + filePath);
		}
	}
	
	private void CheckFileExistence(string path)
	{
		if (!File.Exists (path)) 
		{
			Debug.Log ("FILEVERSIONCONTROL : " + path + " File not found, setting file version to -1");
			localVersion = -1;
		}
	}
}

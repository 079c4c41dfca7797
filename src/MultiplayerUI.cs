/*
 * Drives the online multiplayer lobby screen from a polled matchmaking state. Awake caches child
 * panels by name, and OnEnable resets MatchMaker and chooses its first state from the Facebook
 * login and whether a server id is stored. Each frame, Update turns MatchMaker.currentState into a
 * visible panel through UpdateScreen. It also refreshes the request buttons on the user rows and
 * scrolls the global-view user strip. The friend rows built in OnUserUpdated are named after each
 * user's serverId, and OnClick and UpdateItems rely on that name to know which user a row belongs
 * to. isQuitingToMM, set by OnLogOut, decides whether OnDisable stops the network client.
 */
using UnityEngine;
using UnityEngine.UI;
using MeldeLia;
using System.Collections.Generic;

public class MultiplayerUI : Privador.UI.UIScreen 
{
	public int portNumber = 8686;
	public GameObject userTemplate;
	public Sprite defaultProfilePic;
	
	/// <summary>
	/// Looked up and given a change listener in Awake, but its handler does nothing.
	/// </summary>
	InputField remoteIp;
	
	string externalIP;
	string localIP;
	GameObject loadingPanel;
	GameObject loginScreen;
	GameObject inviteScreen;
	GameObject errorScreen;
	GameObject readyScreen;
	GameObject acceptInfoScreen;
	Toggle [] inviteOptions;

	GameObject searchingPanel;
	MatchMaker matchMaker;
	Image selectedUser;
	ResourceItems resItems;
	string profilePicData;
	bool isQuitingToMM;
	int width;
	int height;
	List<Image> userImagesList = new List<Image>();
	RectTransform randomUserParent;
	/// <summary>
	/// Running offset of the scrolling user strip. ResetUserScroll sets it back to 277, and
	/// UpdateUserScroll grows it by each recycled image's height.
	/// </summary>
	float scrollLength = 277f;
	GameObject friendsView;
	GameObject globalView;
	GameObject FBInviteGO;

	public enum ScreenType
	{
		NONE,
		LOADING,
		INVITESCREEN,
		LOGINSCREEN,
		ERRORSCREEN,
		READYSCREEN
	} 
	/// <summary>
	/// Starts as NONE so the first ShowScreen(LOADING) in Awake is not skipped by the same-screen
	/// check.
	/// </summary>
	ScreenType currentScreen = ScreenType.NONE;
	/// <summary>
	/// Set by OnUserFound. While true, later PLAYGAME frames play the slide-in animation instead of
	/// setting the opponent up again.
	/// </summary>
	bool animateUserImage;
	float userTimer;
	bool isPlayerScreenCalled;
	/// <summary>
	/// Set the first time Update sees MMPING and never cleared here.
	/// </summary>
	bool bFirstUpdate;
	/// <summary>
	/// Find and Assing all the objec associated with it.
	/// </summary>
	public override void Awake () 
	{
		base.Awake ();

		// Every panel is found by its child object name, so renaming an object in the hierarchy
		// breaks these lookups.
		inviteScreen = GlobalHelper.FindChildGameObject (transform, "InvitesScreen");
		searchingPanel = GlobalHelper.FindChildGameObject (transform, "requestPanel");
		loadingPanel = GlobalHelper.FindChildGameObject (transform, "LoadingBar");
		loginScreen = GlobalHelper.FindChildGameObject (transform, "LoginScreen");
		errorScreen = GlobalHelper.FindChildGameObject (transform, "errorScreen");
		readyScreen = GlobalHelper.FindChildGameObject (transform, "ReadyScreen");
		// Used without a null check, so a missing "remoteIP" child fails here.
		remoteIp = GlobalHelper.FindChildGameObject (transform,"remoteIP").GetComponent<InputField>();
		acceptInfoScreen = GlobalHelper.FindChildGameObject (transform, "AcceptInfo");

		if (inviteScreen != null) 
		{
			friendsView = GlobalHelper.FindChildGameObject (inviteScreen.transform, "FriendsView");
			globalView = GlobalHelper.FindChildGameObject (inviteScreen.transform, "GlobalView");
		}

		if (globalView != null) 
		{
			GameObject g = GlobalHelper.FindChildGameObject (globalView.transform, "randomUserHolder");
			if (g != null) 
			{
				randomUserParent = g.GetComponent<RectTransform> ();
				selectedUser = GlobalHelper.FindChildGameObject (randomUserParent.parent, "selectedUser").GetComponent<Image> ();
				// Passing true also collects images on inactive children, so hidden strip entries
				// are scrolled and recycled too.
				Image[] images = randomUserParent.GetComponentsInChildren<Image>(true);
				foreach (Image img in images) {
					userImagesList.Add (img);
				}
			}
		}
		GameObject resourcesTemplate = GameObject.Find ("Resources");
		if (resourcesTemplate != null) 
		{
			resItems = resourcesTemplate.GetComponent<ResourceItems> ();
		}

		remoteIp.onValueChanged.AddListener((s)=>{OnRemoteIpChanged(s);});

		// Only the private address is filled in. externalIP is never assigned in the code shown,
		// so the public line of UpdateIPs shows it unset.
		localIP = Network.player.ipAddress;

		ShowScreen (ScreenType.LOADING);

		// Index 0 is the Friends toggle and index 1 the Global toggle. RefreshUsers relies on
		// index 0.
		inviteOptions = new Toggle[2];
		inviteOptions [0] = GlobalHelper.FindChildGameObject (inviteScreen.transform, "Friends").GetComponent<UnityEngine.UI.Toggle> ();
		inviteOptions [1] = GlobalHelper.FindChildGameObject (inviteScreen.transform, "Global").GetComponent<UnityEngine.UI.Toggle> ();

		FBInviteGO = GlobalHelper.FindChildGameObject (transform, "FBInvite");
	}

	/// <summary>
	/// Update the user details
	/// </summary>
	void RefreshUsers()
	{
		// Rebuilds the invite screen in friends mode: shows the caller's display name, hides the
		// found-opponent image and turns the Friends toggle on before listing users.
		GlobalHelper.FindChildGameObject (transform, "myId").GetComponent<Text> ().text = "ID: "+matchMaker.MyDetails.displayName;

		inviteScreen.SetActive (true);
		selectedUser.gameObject.SetActive (false);

		// Fixed at true, so a refresh always goes back to the friends list even if the global view
		// was showing.
		bool onlyFriends = true;
		if (inviteOptions [0] != null) 
		{
			inviteOptions [0].isOn = true;
		}

		ShowUsers (onlyFriends);

	}
	/// <summary>
	/// Show the Appropriate Screen.
	/// </summary>
	/// <param name="type">Type.</param>
	void ShowScreen(ScreenType type)
	{
		// Returning early keeps a state that is polled every frame from rebuilding the same
		// screen, and from refetching users on the invite screen, over and over.
		if (currentScreen == type) {
			return;
		}
		// Hides the five main panels before showing one. The accept-info panel and the searching
		// panel are not touched here: EnableAcceptInfoScreen and UpdateScreen handle them.
		inviteScreen.SetActive (false);
		loadingPanel.SetActive (false);
		loginScreen.SetActive (false);
		errorScreen.SetActive (false);
		readyScreen.SetActive (false);

		switch (type) 
		{
			case ScreenType.INVITESCREEN:
				// RefreshUsers activates inviteScreen itself, so no SetActive is needed in this
				// case.
				RefreshUsers ();
				break;
			case ScreenType.LOADING:
				loadingPanel.SetActive (true);
				break;
			case ScreenType.LOGINSCREEN:
				loginScreen.SetActive (true);
				break;
			case ScreenType.ERRORSCREEN:
				errorScreen.SetActive (true);
				break;
			case ScreenType.READYSCREEN:
				string str = "PLEASE WAIT! TESTING CONNECTION ...";
				GlobalHelper.FindChildGameObject (readyScreen.transform, "readyMsg").GetComponent<Text> ().text = str;
				readyScreen.SetActive (true);	
				break;
			default:
				break;
		}
		currentScreen = type;
	}

	void OnRemoteIpChanged(string text)
	{
	}
	/// <summary>
	/// Connect to the server.
	/// </summary>
	bool OnConnect(string remoteId)
	{
		// The opponent's serverId is passed on as the remote address. A false result makes
		// UpdateScreen put MatchMaker back to MMPING.
		return NetworkEventManager.Instance.StartClient (remoteId);
	}
	/// <summary>
	/// Update the Opponent to whom we are connecting.
	/// </summary>
	void SetOpponentText(string text)
	{
		// The label is found two levels above the selected-user image, so it depends on that
		// hierarchy layout.
		GlobalHelper.FindChildGameObject(selectedUser.transform.parent.parent, "oppText").GetComponent<Text> ().text = text;
	}
	/// <summary>
	/// Screen to be shown when the user is found.
	/// </summary>
	void OnUserFound()
	{
		// Called on the first PLAYGAME frame. It picks a picture for the opponent, then lets
		// AnimateUserImage slide it in.
		selectedUser.gameObject.SetActive (true);
		animateUserImage = true;

		if (MatchMaker.Instance.IsBot ()) 
		{
			if (resItems != null && resItems.botImages != null && resItems.botImages.Length > 0) {
				// A bot's picture comes from BotClient.NameIndex, used only when it is a valid
				// index into botImages. Otherwise the image keeps whatever sprite it had.
				if (BotClient.NameIndex > -1 && BotClient.NameIndex < resItems.botImages.Length) {
					selectedUser.overrideSprite = resItems.botImages [BotClient.NameIndex];			
				}
			}

		} 
		else 
		{
			// A human opponent gets their decoded profile picture when data exists, and otherwise
			// the default sprite. The default sets sprite rather than overrideSprite, so an
			// earlier override would still show.
			if (MatchMaker.Instance.Opponentdetails.profilePicData != null
				&& MatchMaker.Instance.Opponentdetails.profilePicData.Length > 0) {
				AssignProfilePic (MatchMaker.Instance.Opponentdetails, selectedUser);
			} 
			else 
			{
				if (defaultProfilePic) {
					selectedUser.sprite = defaultProfilePic; 
				} 
				else 
				{
					Debug.Log ("Default profile pic is not assigned.");
				}
			}
		}
		SetOpponentText (MatchMaker.Instance.Opponentdetails.displayName);
	}
	/// <summary>
	/// Animate the image of the opponent.
	/// </summary>
	/// <returns><c>true</c>, if user image was animated, <c>false</c> otherwise.</returns>
	bool AnimateUserImage()
	{
		// userTimer is reset in OnDisable, so the animation runs once each time this screen is
		// enabled.
		userTimer += Time.deltaTime;
		// Lerp clamps its factor to 1, so the image rises from one height below to 0 over the
		// first second and then holds. For example, with a height of 100 at userTimer 0.5, y is
		// -50. The method keeps returning true until 3 seconds have passed.
		if (userTimer < 3) 
		{
			float yPos = Mathf.Lerp (-selectedUser.rectTransform.rect.height , 0, userTimer);
			Vector3 pos = selectedUser.rectTransform.anchoredPosition;
			pos.y = yPos;
			selectedUser.rectTransform.anchoredPosition = pos;
			// OpponentStats indices are passed as wins=0, fours=1, sixes=3, wickets=2, runs=4,
			// matching UpdatePlayerStats' parameter order.
			UpdatePlayerStats ("opponentInfo",NetworkEventManager.Instance.OpponentStats[0],
				NetworkEventManager.Instance.OpponentStats[1],NetworkEventManager.Instance.OpponentStats[3],
				NetworkEventManager.Instance.OpponentStats[2],NetworkEventManager.Instance.OpponentStats[4]);
			return true;
		}
		return false;
	}
	/// <summary>
	/// Reset the User view when go to the mm screen
	/// </summary>
	void ResetUserScroll()
	{
		if (randomUserParent == null) {
			return;
		}
		// Puts the strip back at y 0 and stacks the images 50 apart starting at -27 (-27, -77,
		// -127, ...), so scrolling starts from the same layout each time the screen opens.
		Vector3 centerPos = randomUserParent.anchoredPosition;
		centerPos.y = 0;
		randomUserParent.anchoredPosition = centerPos;

		float pos = -27;

		for (int i = 0; i < userImagesList.Count; i++) 
		{
			Vector3 p = userImagesList [i].rectTransform.anchoredPosition;
			p.y = pos;
			userImagesList [i].rectTransform.anchoredPosition = p;
			pos -= 50;
		}

		scrollLength = 277;
	}
	/// <summary>
	/// Update the user scroll
	/// </summary>
	void UpdateUserScroll()
	{
		if (randomUserParent == null) {
			return;
		}

		for (int i = 0; i < userImagesList.Count; i++) 
		{
			// Any image whose world y has reached 5 is moved to the bottom of the strip. For
			// example, with scrollLength 277 and an image 50 high, scrollLength becomes 327 and
			// the image goes to y -327, giving an endless loop of images.
			if (userImagesList [i].rectTransform.position.y >= 5) {
				Vector3 pos = userImagesList [i].rectTransform.anchoredPosition;
				scrollLength += Privador.UI.UIUtil.GetHeight (userImagesList [i].rectTransform);
				pos.y = -1 * scrollLength;
				userImagesList [i].rectTransform.anchoredPosition = pos;
			}
		}

		float speed = 5f;
		// Moves the parent up 5 units per second, so recycled images come back into view from
		// below.
		randomUserParent.position += Vector3.up * speed * Time.deltaTime;
	}
	/// <summary>
	/// Delete all the users when refreshed is clicked.
	/// </summary>
	void DeleteAllUsers()
	{
		GameObject g = GlobalHelper.FindChildGameObject (transform, "UsersContent");
		if (g != null) 
		{
			foreach (Transform t in g.transform) 
			{
				// Destroy is deferred to the end of the frame, so the old rows still exist while
				// new ones are added in the same frame.
				Destroy (t.gameObject);
			}
		}
	}
	/// <summary>
	/// Callback on users fetched
	/// </summary>
	/// <param name="isSuccess">If set to <c>true</c> is success.</param>
	void OnUserUpdated(bool isSuccess)
	{
		if (isSuccess) 
		{
			// Which view is active decides how the result is used. The global view starts
			// automatic requests to random users, and the friends view builds one row per entry in
			// UsersList.
			if (globalView.activeSelf) 
			{
				matchMaker.StartAutoSendRequest ();
			} 
			else 
			{
				GameObject g = GlobalHelper.FindChildGameObject (transform, "UsersContent");
				for (int i = 0; i < matchMaker.UsersList.Count; i++) 
				{
					MatchMaker.UserDetails details = matchMaker.UsersList [i];

					GameObject gUser = Instantiate (userTemplate) as GameObject;
					if (gUser != null) 
					{
						// The row is named after serverId. OnClick parses this name as the user
						// id, and UpdateItems matches it against received and sent requests.
						gUser.transform.parent = g.transform;
						gUser.name = details.serverId;
						gUser.transform.localScale = Vector3.one;	
						GlobalHelper.FindChildGameObject (gUser.transform, "Name").GetComponent<Text> ().text = details.displayName;
						Image img = GlobalHelper.FindChildGameObject (gUser.transform, "ProfilePic").GetComponent<Image> ();

						if (details.profilePicData != null && details.profilePicData.Length > 0) {
							AssignProfilePic (details, img);
						} 

						Button b = GlobalHelper.FindChildGameObject (gUser.transform, "Accept").GetComponent<Button> ();
						if (b != null) {
							b.gameObject.SetActive (false);
							// Each button is copied into its own local so that every listener
							// passes its own button to OnClick.
							Button btn = b;
							b.onClick.AddListener (delegate{OnClick (btn);});
						}
						b = GlobalHelper.FindChildGameObject (gUser.transform, "Reject").GetComponent<Button> ();
						if (b != null) {
							b.gameObject.SetActive (false);
							Button btn = b;
							b.onClick.AddListener (delegate{OnClick (btn);});
						}
						b = GlobalHelper.FindChildGameObject (gUser.transform, "SendBtn").GetComponent<Button> ();
						if (b != null) {
							b.gameObject.SetActive (true);
							Button btn = b;
							b.onClick.AddListener (delegate{OnClick (btn);});
						}

						// Uses b, which by this point is the SendBtn button, to hide sending for
						// users already in the REJECT state. The Rejected label then shows the
						// offline text.
						if (details.userState == MatchMaker.UserState.REJECT) {
							b.gameObject.SetActive (false);
							GameObject go = GlobalHelper.FindChildGameObject (gUser.transform, "Rejected");
							if (go != null) { 
								go.SetActive (true);
								go.GetComponentInChildren<Text> ().text = TextUtils.Get (Locale.OFFLINE);
							}
						}
					}
				}
			}
		}
		// Runs whether or not the fetch succeeded.
		matchMaker.PingServer ();
	}
	/// <summary>
	/// Assign the profile pic.
	/// </summary>
	/// <param name="user">User.</param>
	/// <param name="img">Image.</param>
	void AssignProfilePic(MatchMaker.UserDetails user,Image img)
	{
		// If no sprite can be built, the Image keeps its current sprite. The RawImage overload
		// below instead falls back to defaultProfilePic.
		Sprite spr = matchMaker.CreateDisplayPic (img.rectTransform.pivot,user.profilePicData);
		if (spr != null) {
			img.overrideSprite = spr;
		}
	}
	/// <summary>
	/// Assign the profile picture for the user
	/// </summary>
	/// <param name="user">User.</param>
	/// <param name="img">Image.</param>
	void AssignProfilePic(MatchMaker.UserDetails user, RawImage img)
	{
		Sprite spr = matchMaker.CreateDisplayPic (img.rectTransform.pivot,user.profilePicData);
		if (spr == null) {
			spr = defaultProfilePic;
		}
		img.texture = spr.texture;
	}
	/// <summary>
	/// Show the users in the mm screen
	/// </summary>
	/// <param name="onlyFriends">If set to <c>true</c> only friends.</param>
	void ShowUsers(bool onlyFriends)
	{
		if (matchMaker == null) {
			return;
		}
		// Old rows are cleared before a new fetch. OnUserUpdated adds the new rows when the list
		// arrives.
		DeleteAllUsers ();

		if (onlyFriends) {
			friendsView.SetActive (true);
			globalView.SetActive (false);
			// AllowRandowUser is false for the friends list and true for the global list, so
			// MatchMaker knows which mode the lobby is in.
			matchMaker.AllowRandowUser = false;
			matchMaker.GetFriendsList (OnUserUpdated);

		} else {
			matchMaker.AllowRandowUser = true;
			friendsView.SetActive (false);
			globalView.SetActive (true);
			GlobalHelper.FindChildGameObject (globalView.transform, "userText").GetComponent<Text> ().text = MatchMaker.Instance.MyDetails.displayName;
			// Fills the local player's own stats panel ("UserInfo") from the saved totals. The
			// opponent panel uses "opponentInfo".
			UpdatePlayerStats ("UserInfo",Privador.PlayerStats.TotalNoOfWins,Privador.PlayerStats.TotalNoOfFours,Privador.PlayerStats.TotalNoOfSixes,
				Privador.PlayerStats.TotalNoOfWickets,Privador.PlayerStats.TotalNoOfRuns);
			matchMaker.GetGlobalList (OnUserUpdated);
			// Falls back to the default sprite's texture when MatchMaker has no profile picture
			// for the local player.
			if (matchMaker.profilePic == null) {
				Debug.Log ("User Profile pic is null");
				GlobalHelper.FindChildGameObject (globalView.transform, "UserImage").GetComponent<RawImage> ().texture = defaultProfilePic.texture;
			} else {
				GlobalHelper.FindChildGameObject (globalView.transform, "UserImage").GetComponent<RawImage> ().texture = matchMaker.profilePic;
			}
		}
	}
	/// <summary>
	/// Update the current opponents status.
	/// </summary>
	/// <param name="infoGo">Info Go.</param>
	/// <param name="wins">Wins.</param>
	/// <param name="fours">Fours.</param>
	/// <param name="sixes">Sixes.</param>
	/// <param name="wickets">Wickets.</param>
	/// <param name="runs">Runs.</param>
	void UpdatePlayerStats(string infoGo, int wins, int fours, int sixes, int wickets, int runs)
	{
		// Searches only under the global view. When the panel is not found, nothing is updated and
		// no error is raised.
		GameObject g = GlobalHelper.FindChildGameObject (globalView.transform, infoGo);
		if (g != null) 
		{
			GlobalHelper.FindChildGameObject (g.transform, "Wins_Text").GetComponentInChildren<Text> ().text = wins.ToString();
			GlobalHelper.FindChildGameObject (g.transform, "FoursTxt").GetComponentInChildren<Text> ().text = fours.ToString();		
			GlobalHelper.FindChildGameObject (g.transform, "WicketsTxt").GetComponentInChildren<Text> ().text = wickets.ToString();		
			GlobalHelper.FindChildGameObject (g.transform, "SixesTxt").GetComponentInChildren<Text> ().text = sixes.ToString();		
			GlobalHelper.FindChildGameObject (g.transform, "RunsScoredTxt").GetComponentInChildren<Text> ().text = runs.ToString();		
		}
	}

	public override void OnValueChange (UnityEngine.UI.Toggle t, bool val) 
	{
		base.OnValueChange (t, val);

		string str = t.name;

		// Toggles are told apart by object name. A name that is neither "Friends" nor "Global" is
		// read as a numeric user id and sent as a join request, and a non-numeric name is ignored.
		switch (str) 
		{
			case "Friends":
				ShowUsers (true);
				FBInviteGO.SetActive (true);
				break;
			case "Global":
				ShowUsers (false);
				FBInviteGO.SetActive (false);
				break;
			default:
				int toggleIndex = -1;
				if (int.TryParse (t.name, out toggleIndex)) {
					matchMaker.JoinRequest (toggleIndex);
				}
				break;
		}
	}

	void OnLogOut(bool isFBLogOut, bool quitToMM)
	{
		if (isFBLogOut) 
		{
			PrivadorFb.GetInstance ().LogOut ();
		}

		// OnDisable reads this flag to decide whether to stop the network client when the screen
		// closes.
		isQuitingToMM = quitToMM;
		if (quitToMM) 
		{
			Privador.UI.UIScreenManager.Instance.GoToScreen (Privador.UI.UIEnums.UIScreenID.MainMenu);
		}
	}

	public override void OnClick (UnityEngine.UI.Button button) 
	{
		base.OnClick (button);

		string btnName = button.name;

		switch (btnName) 
		{
			case "loginBack":
				OnLogOut (false, true);
				break;
			case "playButton":
				NetworkEventManager.Instance.SetEventState (NetworkEventManager.NetEvent.PLAYERREADY);
				break;
			case "refreshBtn":
				RefreshUsers ();
				break;
			case "logOutBtn":
				OnLogOut (false, true);
				break;
			case "SendBtn":
				// SendBtn, Accept and Reject all take the user id from the row name set in
				// OnUserUpdated. When parsing fails, the id is 0.
				string userID = button.transform.parent.name;
				int id = 0;
				EnableAcceptInfoScreen (true);
				int.TryParse (userID, out id);
				matchMaker.JoinRequest (id);
				break;
			case "Accept":
				string userID1 = button.transform.parent.name;
				int id1 = 0;
				EnableAcceptInfoScreen (true);
				int.TryParse (userID1, out id1);
				matchMaker.RespondToRequest (id1, true);
				break;
			case "Reject":
				string userID2 = button.transform.parent.name;
				int id2 = 0;
				EnableAcceptInfoScreen (true);
				int.TryParse (userID2, out id2);
				matchMaker.RespondToRequest (id2, false);
				break;
			case "googleSignIn":
				PrivadorGPGS.GetInstance ().Activate (OnGoogleLogin);
				break;
			case "facebookSignIn":
				PrivadorFb.GetInstance ().CallFBLogin (OnFBLogin);
				break;
			case "back":
				OnLogOut (false, true);
				break;
			case "okBtn":
				matchMaker.RetryCurrentState ();
				break;
			case "noBtn":	
				OnLogOut (false,true);
				break;
			case "quitBtn":
				// Stops the client here and passes quitToMM false, so OnDisable does not stop it a
				// second time. MatchMaker then goes back to the login state.
				NetworkEventManager.Instance.StopClient (true);
				OnLogOut (false, false);
				matchMaker.SetCurrentState (MatchMaker.MMState.MMLOGIN);
				break;
			case "FBInvite":
				StartCoroutine (PrivadorFb.GetInstance ().FBInvite (OnInviteFreind));
				break;
			// Closes the accept-info panel and returns to MMPING, so the next UpdateScreen shows
			// the invite screen again.
			case "AccptFailedbtn":
				EnableAcceptInfoScreen (false);
				matchMaker.SetCurrentState (MatchMaker.MMState.MMPING);
				break;
			
			default:
			break;
		}
	}

	void OnGoogleLogin(bool result)
	{
		if (result) {
			matchMaker.OnLoginSuccessful ();
		}
	}

	void OnFBLogin(bool result)
	{
		if (result) {
			matchMaker.OnLoginSuccessful ();
		}
	}

	/// <summary>
	/// Maps each decimal digit to the letter at that index, reading from the lowest digit up. For
	/// example, 192 gives C (2), J (9), B (1), so "CJB". Zero or a negative number gives an empty
	/// string.
	/// </summary>
	string ConvertDigitToText(int number)
	{
		string str = string.Empty;
		string pswd = "ABCDEFGHIJK";

		while (number > 0) 
		{
			int no = number % 10;
			str += pswd [no];
			number = number / 10;
		}
		return str;
	}

	string EncryptIP(string ip)
	{
		string str = string.Empty;

		string [] values = ip.Split ('.');

		if (values != null) {
			for (int i = 0; i < values.Length; i++) {
				int no = 0;
				if (int.TryParse (values [i], out no)) 
				{
					str += ConvertDigitToText (no);
				}
			}
		}

		return str;
	}

	void OnInviteFreind(bool success)
	{
	}

	/// <summary>
	/// Update the IP
	/// </summary>
	void UpdateIPs()
	{
		GlobalHelper.FindChildGameObject (transform, "ipAddress").GetComponent<Text> ().text = "Private IP: " + localIP + "\nPublic IP: " + externalIP;
	}

	/// <summary>
	/// Enable this instance.
	/// </summary>
	public void OnEnable()
	{
		// Resets per-visit state and MatchMaker before the first Update. Update reads matchMaker
		// without a null check, so MatchMaker.Instance must exist by now.
		isQuitingToMM = false;
		matchMaker = MatchMaker.Instance;
		if (matchMaker) {
			matchMaker.Reset ();
		}
		isPlayerScreenCalled = false;
		// Escape first closes the accept-info panel if it is open. Otherwise it logs out to the
		// main menu.
		onEscape = delegate { 
			if(acceptInfoScreen.activeSelf)
			{
				EnableAcceptInfoScreen(false);
			}
			else
			OnLogOut (false, true); 
		};
		UpdateIPs ();

		// Without a Facebook login, or with an empty stored serverId, the flow starts at MMLOGIN.
		// Otherwise it goes straight to the SmartFox connection state.
		if (!PrivadorFb.GetInstance ().IsLoggedIn ()) {
			matchMaker.SetCurrentState (MatchMaker.MMState.MMLOGIN);
		} 
		else if (matchMaker.MyDetails.serverId.Equals (string.Empty)) {
			//if IP is not set, login to smartfox.
			matchMaker.SetCurrentState (MatchMaker.MMState.MMLOGIN);
		} else {
			matchMaker.SetCurrentState (MatchMaker.MMState.SMARTFOXCONNECTION);
		}
		SetOpponentText (string.Empty);
		// Clears the opponent panel so numbers from the last opponent do not show before a new one
		// is found.
		UpdatePlayerStats ("opponentInfo", 0, 0, 0, 0, 0);
		ResetUserScroll ();
	}
	/// <summary>
	/// Disable this instance.
	/// </summary>
	public void OnDisable()
	{
		isPlayerScreenCalled = false;
		// Removing the escape handler stops it acting on a screen that is no longer shown.
		onEscape = null;
		if (isQuitingToMM) 
		{
			NetworkEventManager.Instance.StopClient (true);
		}
		// Resetting the animation fields makes the next PLAYGAME run OnUserFound and the slide-in
		// again.
		selectedUser.gameObject.SetActive (false);
		animateUserImage = false;
		userTimer = 0f;
		SetOpponentText (string.Empty);
	}
	/// <summary>
	/// Show the accepts infp screen for user
	/// </summary>
	/// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
	/// <param name="type">Type. 2- Occupied, 3- Request failed, otherwise the default message</param>
	void EnableAcceptInfoScreen(bool isEnabled,int type = -1)
	{
		// The message text is set even when the panel is being hidden. The AccptFailedbtn button
		// is activated in every branch.
		acceptInfoScreen.SetActive (isEnabled);
		GlobalHelper.FindChildGameObject (acceptInfoScreen.transform, "AccptFailedbtn").SetActive (true);
		Text msg = GlobalHelper.FindChildGameObject (acceptInfoScreen.transform, "acceptMsg").GetComponent<Text>();
		if (type == 2) 
		{
			TextUtils.Set (msg, Locale.MP_CON_FAILED_INFO_ONE);
			GlobalHelper.FindChildGameObject (acceptInfoScreen.transform, "AccptFailedbtn").SetActive (true);
		}
		else if(type == 3)
		{
			TextUtils.Set (msg, Locale.MP_CON_FAILED_INFO_TWO);
			GlobalHelper.FindChildGameObject (acceptInfoScreen.transform, "AccptFailedbtn").SetActive (true);

		}
		else
		{
			TextUtils.Set (msg, Locale.MP_CON_FAILED_INFO_THREE);
			GlobalHelper.FindChildGameObject (acceptInfoScreen.transform, "AccptFailedbtn").SetActive (true);
		}
	}
	/// <summary>
	/// Update the screen based on the current state of the Multiplayer game
	/// </summary>
	void UpdateScreen()
	{
		// The searching overlay follows MatchMaker.IsLoading on every call, separately from the
		// screen switching below.
		searchingPanel.SetActive (matchMaker.IsLoading);
		switch (matchMaker.currentState) 
		{
			case MatchMaker.MMState.MMLOGINFAILED:
				ShowScreen (ScreenType.LOGINSCREEN);
				break;
			case MatchMaker.MMState.MMREGISTER:
			case MatchMaker.MMState.MMQUICKREGISTER:
				ShowScreen (ScreenType.LOADING);
				break;
			case MatchMaker.MMState.USEROCCUPIED:
				// The accept-info panel is shown without changing the current screen, so it
				// appears on top of whatever panel is showing.
				EnableAcceptInfoScreen (true, 2);
				break;
			case MatchMaker.MMState.REQUESTFAILED:
				EnableAcceptInfoScreen (true, 3);
				break;
			case MatchMaker.MMState.SMARTFOXCONNECTION:
				ShowScreen (ScreenType.LOADING);
				break;
			case MatchMaker.MMState.MMPING:
			case MatchMaker.MMState.MMFRIENDS:
			case MatchMaker.MMState.MMGLOBAL:
				EnableAcceptInfoScreen (false);
				ShowScreen (ScreenType.INVITESCREEN);
				break;
			case MatchMaker.MMState.MMNETWORKERROR:
				ShowScreen (ScreenType.ERRORSCREEN);
				break;
			case MatchMaker.MMState.STARTGAME:
				EnableAcceptInfoScreen (false);
				// Tries to connect to the opponent once. A failure drops back to MMPING so the
				// user can choose again, and missing opponent details show the error screen.
				if (matchMaker.Opponentdetails != null) {
					if (OnConnect (matchMaker.Opponentdetails.serverId)) {
						matchMaker.OnStartGame ();
					} else {
						matchMaker.SetCurrentState (MatchMaker.MMState.MMPING);
					}
				} else {
					ShowScreen (ScreenType.ERRORSCREEN);
				}			
				break;
			case MatchMaker.MMState.PLAYGAME:
				// The first PLAYGAME frame sets up the opponent. Later frames run the animation,
				// and the ready screen is shown once AnimateUserImage returns false after 3
				// seconds.
				if (!animateUserImage) {
					OnUserFound ();
				} else if (!AnimateUserImage ()) {
					ShowScreen (ScreenType.READYSCREEN);
				}
				break;
			default:	
			break;
		}
    }

	void UpdateItems()
	{
		GameObject g = GlobalHelper.FindChildGameObject (transform, "UsersContent");
		// Rows whose name is not "-1" are first reset to send-only. The received-request loop then
		// shows Accept/Reject or a Rejected label, and the sent-request loop shows Rejected or
		// Waiting. Because the sent loop runs last, its label text wins when a user appears in
		// both lists.
		foreach (Transform t in g.transform) 
		{
			GameObject rej = GlobalHelper.FindChildGameObject(t,"Reject");
			GameObject acc = GlobalHelper.FindChildGameObject(t,"Accept");
			GameObject send = GlobalHelper.FindChildGameObject(t,"SendBtn");
			GameObject req = GlobalHelper.FindChildGameObject(t,"Rejected");
			string name = t.gameObject.name;

			if (!t.name.Equals ("-1"))
			{
				if (acc != null) {
					acc.SetActive (false);
				}
				if (rej != null) {
					rej.SetActive (false);
				}
				if (send != null) {
					send.SetActive (true);
				}
				if (req != null) {
					req.SetActive (false);
				}
			}

			for (int i = 0; i < matchMaker.ReceivedDetails.Count; i++) 
			{
				if (matchMaker.ReceivedDetails [i].serverId.Equals (name)) 
				{
					if (send != null) {
						send.SetActive (false);
					}
					if (matchMaker.ReceivedDetails [i].userState == MatchMaker.UserState.ACCEPT) 
					{
						if (acc != null) {
							acc.SetActive (true);
						}
						if (rej != null) {
							rej.SetActive (true);
						}
					}
					else if (matchMaker.ReceivedDetails [i].userState == MatchMaker.UserState.REJECT) 
					{
						if (req != null) {
							req.SetActive (true);
							TextUtils.Set(req.GetComponentInChildren<Text>(),Locale.REJECTED);
						}
					}
				}
			}
				
			for (int i = 0; i < matchMaker.SentDetails.Count; i++) 
			{
				if (matchMaker.SentDetails [i].serverId.Equals (name)) 
				{
					if (send != null) {
						send.SetActive (false);
					}
					if (matchMaker.SentDetails [i].userState == MatchMaker.UserState.REJECT)
					{
						if (req != null) {
							req.SetActive (true);
						}
						if (req != null) {
							TextUtils.Set(req.GetComponentInChildren<Text>(),Locale.REJECTED);
						}
					}
					else 
					{
						if (req != null) {
							req.SetActive (true);
						}
						if (req != null) {
							TextUtils.Set(req.GetComponentInChildren<Text>(),Locale.WAITING);
						}
					}
				}
			}
		}

	}
    /// <summary>
	/// Update.
	/// </summary>
	public override void Update () 
	{
		 base.Update ();

		if (!bFirstUpdate && matchMaker.currentState == MatchMaker.MMState.MMPING) 
		{
			bFirstUpdate = true;
			UpdateItems ();
		}

		// Any state whose enum value is above 4, other than the network error state itself, moves
		// to MMNETWORKERROR as soon as the server connection check reports false.
		if ((int)(matchMaker.currentState)  > 4
			&& matchMaker.currentState != MatchMaker.MMState.MMNETWORKERROR
			&& NetworkEventManager.Instance.IsSFXServerConnected () == false) 
		{
			matchMaker.SetCurrentState (MatchMaker.MMState.MMNETWORKERROR);
		}

		if (matchMaker.currentState == MatchMaker.MMState.MMPING) 
		{
			UpdateItems ();
		}

		// Runs after the network check, so a lost connection shows the error screen in the same
		// frame.
		UpdateScreen ();

		if (currentScreen == ScreenType.READYSCREEN) 
		{
			// Keeps the ready panel up but replaces its message when the connection event reports
			// a disconnect.
			if (NetworkEventManager.Instance.CurentEvent == NetworkEventManager.NetEvent.DISCONNECTED)
			{
				string str = "FAILED TO CONNECT TO YOUR OPPONENT. PLEASE TRY AGAIN ...";
				GlobalHelper.FindChildGameObject (readyScreen.transform, "readyMsg").GetComponent<Text> ().text = str;
			}
		} 
		else if (currentScreen == ScreenType.INVITESCREEN && globalView != null && globalView.activeSelf) 
		{
			UpdateUserScroll ();
		}
		// When the PLAYERS event arrives, the screen waits for the opponent animation to finish
		// before going to the online players screen. isPlayerScreenCalled stops that switch from
		// being requested again.
		if (!isPlayerScreenCalled && NetworkEventManager.Instance.CurentEvent == NetworkEventManager.NetEvent.PLAYERS) 
		{
			if (animateUserImage) 
			{
				if (!AnimateUserImage ()) {
					Privador.UI.UIScreenManager.Instance.GoToScreen (Privador.UI.UIEnums.UIScreenID.OnlinePlayersScreen);
					isPlayerScreenCalled = true;
				}
			}
		}
	}
}

/*
 * Runs the multiplayer requests screen: logging in and out, listing incoming challenge requests,
 * answering them and starting a challenge match. Awake initialises FBManager, picks which login
 * object to show from FB.IsLoggedIn, and routes every child button to OnClick, which dispatches on
 * the button's GameObject name. After a login, Update asks MultiplayerManager for pending requests
 * once. ShowPendingRequests builds one row per entry in AvailableRequests and names each row by
 * its index, so ACCEPT, REJECT and ClearList can map a row back to its request. The Play button is
 * enabled only while a challenge type toggle is on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Privador;
using Privador.UI;
using Privador.Plugins;
using Privador.GameConsts.Enums;
using Random = UnityEngine.Random;

public class MPRequestsUI : UIScreen
{
    /// <summary>
    /// Rows built by ShowPendingRequests. ClearList destroys them and empties the list, and a row
    /// hidden by REJECT stays here until then.
    /// </summary>
    [SerializeField] private List<GameObject> _requests = new List<GameObject>();

    public GameObject pendingRequestContentHolder;
    
    private GameObject _fbLoginButton;

    public GameObject Logout;
    public Toggle BattingTogglePrefab;
    public Toggle BowlingTogglePrefab;

    public static MPRequestsUI Instance
    {
        get { return _instance; }
    }

    public GameObject LoginMultiplayer;
    public GameObject MultiplayerMode;
    
    private Button _playButton;

    private static MPRequestsUI _instance = null;
    public GameObject FbLoginIcon;
    public GameObject ShowRequests;
    public GameObject LoginAnimationObject;
    /// <summary>
    /// Set when login is started, or at Awake when already logged in. Update clears it once
    /// FB.IsLoggedIn is true, so pending requests are fetched once per login.
    /// </summary>
    public bool loginActive = false;
    public string requestIDToDelete = string.Empty;

    public GameObject ChallengeRequestText;
    
    void Awake()
    {
        _instance = this;

        _fbLoginButton = GlobalHelper.FindChildGameObject(transform, "FB_LOGIN");

        _instance = this;
        base.Awake();
        FBManager.Instance.Init();
        
        if (FB.IsLoggedIn)
        {
            ShowRequests.SetActive(true);
            FbLoginIcon.SetActive(false);
            loginActive = true;
        }
        else
        {
            ShowRequests.SetActive(false);
            FbLoginIcon.SetActive(true);
        }
        
        
        // The true argument includes inactive buttons, so panels hidden at Awake are wired too.
        Button[] array = GetComponentsInChildren<Button>(true);
        
        for (int i = 0; i < array.Length; i++)
        {
            // Copied on each iteration so each listener captures its own button rather than the
            // shared loop index.
            Button btn = array[i];
            array[i].onClick.AddListener(delegate
            {
                OnClick(btn);
            });
        }
    }
    
    void Start()
    {
        _playButton = GlobalHelper.FindChildGameObject(transform, "Play").GetComponent<Button>();
    }

    public void ShowPendingRequests()
    {
        // Shows the no-challenges text only when the count is zero.
        ChallengesCallback(MultiplayerManager.Instance.AvailableRequests.Count);
        if (MultiplayerManager.Instance.AvailableRequests.Count > 0)
        {
            foreach (MultiplayerRequest request in MultiplayerManager.Instance.AvailableRequests)
            {
                LoginAnimation(true);
                if (pendingRequestContentHolder.activeSelf == false)
                {
                    pendingRequestContentHolder.SetActive(true);
                }
                GameObject requestObj = Instantiate(Resources.Load("UI/MP_Request_Element"), Vector3.zero, Quaternion.identity) as GameObject;

                // The row name is the request's index in AvailableRequests, so the third request
                // gives a row named "2". ACCEPT, REJECT and ClearList parse this name back to an
                // index.
                requestObj.name = (MultiplayerManager.Instance.AvailableRequests.IndexOf(request)).ToString();

                // The row is instantiated at the world origin, so its local position and scale are
                // reset after parenting to lay it out under the holder.
                requestObj.transform.SetParent(pendingRequestContentHolder != null ? pendingRequestContentHolder.transform : null);
                requestObj.transform.localPosition = Vector3.zero;
                requestObj.transform.localScale = Vector3.one;

                // Row buttons are wired to the same OnClick as the screen's own buttons.
                Button[] array = requestObj.GetComponentsInChildren<Button>(true);

                for (int i = 0; i < array.Length; i++)
                {
                    Button btn = array[i];
                    array[i].onClick.AddListener(delegate { OnClick(btn); });
                }
                GlobalHelper.FindChildGameObject(requestObj.transform, "InviteeName").GetComponent<Text>().text = request.fromName;
                GlobalHelper.FindChildGameObject(requestObj.transform, "InviteDescription").GetComponent<Text>().text = request.message;
                _requests.Add(requestObj);
            }
            LoginAnimation(false);
        }
    }

    public void LoginAnimation(bool loginStart)
    {
        if (loginStart == true)
        {
            LoginAnimationObject.SetActive(true);
        }
        else
        {
            LoginAnimationObject.SetActive(false);
        }
    }
    public void ClearList(bool deletePerament = false)
    {
        foreach (GameObject request in _requests)
        {
            // Convert.ToInt16 throws a FormatException if a row name is not numeric.
            int i = Convert.ToInt16(request.name);
            Debug.Log("Item Index : " + i.ToString());
            // True only from the Clear button. Logout passes false, so only the UI rows are
            // removed.
            if (deletePerament)
            {
                MultiplayerManager.Instance.DeleteRequest(i);
            }
            Destroy(request);
        }
        _requests.Clear();
    }

    private void OnClick(Button b)
    {
        switch (b.name)
        {
            case "ACCEPT":

                // The button must sit directly under the row root, whose name is the request
                // index.
                int pID = Convert.ToInt16(b.transform.parent.name);
                
                // The payload is built from fixed arguments and sent to the requester's fromID.
                string ack = MultiplayerRequest.ConvertToJSON("ScoreRuns", 100, 10, 0,0,0,0);
               
                string toID = MultiplayerManager.Instance.AvailableRequests[pID].fromID;
                FBManager.Instance.AppRequest("Acnoldgement", "ACK", ack, toID);
                break;

            case "REJECT":
                int id = Convert.ToInt16(b.transform.parent.name);
                Debug.Log("Item Index : " + id.ToString());
                
                MultiplayerManager.Instance.DeleteRequest(id);
                
                // The row is hidden, not destroyed, and remains in _requests.
                b.transform.parent.gameObject.SetActive(false);
                break;

            case "REFRESH":
                LoginAnimation(true);
                MultiplayerManager.Instance.GetPendingRequests();
                break;
            case "Clear":
                ClearList(true);
                break;
            // These four buttons do the same panel swap: hide the login panel and show the mode
            // panel.
            case "FacebookLogin":
                LoginMultiplayer.SetActive(false);
                MultiplayerMode.SetActive(true);
                break;
            case "FriendsLIst":
                LoginMultiplayer.SetActive(false);
                MultiplayerMode.SetActive(true);
                break;
            case "ChallengeFriend":
                LoginMultiplayer.SetActive(false);
                MultiplayerMode.SetActive(true);
                break;
            case "Next":
                LoginMultiplayer.SetActive(false);
                MultiplayerMode.SetActive(true);
                break;

            case "Play":
                GameManager.Instance.GameMode = GameMode.MultiPlayerChallenge;
				GameManager.Instance.numberOfOvers = 1;
                GameManager.Instance.TeamA = Nation.India;
                GameManager.Instance.TeamB = Nation.Australia;
                // The integer Random.Range excludes 100, so 0 to 99 gives 50 even values (day
                // stadium) and 50 odd values (night stadium).
                bool value = Random.Range(0, 100) % 2 == 0;
                if (value)
                {
                    GameManager.Instance.LoadLevel(Scenes.InGameStadiumA_DAY);
                }
                else
                {
                    GameManager.Instance.LoadLevel(Scenes.InGameStadiumA_NIGHT);
                }

                break;
            
            
            case "FbLoginIcon":
                // This case only starts the login. Update reacts once FB.IsLoggedIn turns true and
                // loginActive is set.
                FBManager.Instance.Login(FBManager.LoginType.ReadPermissions);
                loginActive = true;
                FbLoginIcon.SetActive(false);                
                
                break;
            
            case "LogOut":
                FBManager.Instance.Logout();
                // Only the rows are destroyed. Requests held by MultiplayerManager stay.
                ClearList(false);

                FbLoginIcon.SetActive(true);
                Logout.SetActive(false);
                loginActive = false;
                break;
        }
    }

    public override void Update()
    {
        base.Update();
        if (_playButton)
        {
            _playButton.interactable = BattingTogglePrefab.isOn || BowlingTogglePrefab.isOn;
        }

        if (loginActive == true && FB.IsLoggedIn)
        {
            FbLoginIcon.SetActive(false);
            loginActive = false;
            Logout.SetActive(true);
            MultiplayerManager.Instance.GetPendingRequests();

        }
        
    }

    public void ChallengesCallback(int challengesCount)
    {
        if (challengesCount > 0)
        {
            ChallengeRequestText.SetActive(false);
        }
        else
        {
            ChallengeRequestText.SetActive(true);
        }
    }

    public override void OnValueChange(Toggle t, bool val)
    {
        base.OnValueChange(t, val);
        // Only the on event is handled, so a toggle turning off leaves the challenge type
        // unchanged.
        if (!val)
            return;
        switch (t.name)
        {
            
            case "Batting":
                Debug.Log("Batting Challenge");
                GameManager.Instance.multiPlayerChallengeType = MultiplayerChallengeType.Batting;
                break;
            case "Bowling":
                Debug.Log("Bowlling Challenge");
                GameManager.Instance.multiPlayerChallengeType = MultiplayerChallengeType.Bowling;
                break;

        }
    }

}

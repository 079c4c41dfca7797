/*
 * Builds the end-of-match screen each time it is enabled: it credits coins, picks a result panel
 * from the winning team name, sets which buttons show, and may show an interstitial ad. Normal
 * modes use window 0 with panels for a TeamA win, a TeamB win or any other result, while special
 * modes use window 1 with the score, best score and coins. Awake looks up the child texts and
 * buttons once, and OnClick then acts on the shown buttons. In exhibition mode the Claim button
 * must be pressed to credit the match reward and reveal the other buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;
using MeldeLia;





public class GameOverScreen : UIScreen
{
    /// <summary>
    /// Looked up again by object name on each enable, so any value set in the Inspector is
    /// replaced; save calls are skipped while it is null.
    /// </summary>
    public PlayerStats ps;
    /// <summary>
    /// Index 0 holds the normal-mode result window and index 1 the special-mode score window;
    /// ShowWindow switches between them.
    /// </summary>
    public GameObject[] GameOverWindows;
    /// <summary>
    /// Result panels: index 0 for a TeamA win, 1 for a TeamB win, 2 for any other result.
    /// </summary>
    public GameObject[] GameOverScreens;
    public Image UserFlag;
    public Button[] Buttons;

    private Text _timerModeScoreTxt;
    private Text _highModeScoreTxt;
    private Text _rewardScoreTxt;
    private Text _Rew;
    /// <summary>
    /// Coins copied from InGameManager in Awake and credited to the store on enable.
    /// </summary>
    private int _rewardsEarned;
    /// <summary>
    /// Exhibition match reward, computed on enable and credited only by the Claim button.
    /// </summary>
    private int exhibitionRewards;
    private GameObject _ResourceItem;
    public Sprite GPGSLeaderOff;
    public Sprite GPGSLeaderOn;
    public GameObject claimBTN;


    private Image _gpgsLeadeBoard;
    private GameObject FBShareBTN;
    private GameObject LeaderbaordsBTN;

    private Text RewardTXT;

    bool IsIosMode = true;


    public override void Awake()
    {
        base.Awake();
        _rewardsEarned = 0;
        exhibitionRewards = 0;
        _timerModeScoreTxt = GlobalHelper.FindChildGameObject(transform, "PlayerScoreTxt", true).GetComponent<Text>();
        _highModeScoreTxt = GlobalHelper.FindChildGameObject(transform, "BestScoreScoreTxt", true).GetComponent<Text>();
        _rewardScoreTxt = GlobalHelper.FindChildGameObject(transform, "RewardCoinsTxt", true).GetComponent<Text>();

        RewardTXT = GlobalHelper.FindChildGameObject(transform, "RewardTXT", true).GetComponent<Text>();

        // Awake runs before OnEnable, so the amount is read here before OnEnable zeroes the
        // manager's counter.
        _rewardsEarned = InGameManager.Instance.TimerModeCoinsEarned;


        FBShareBTN = GlobalHelper.FindChildGameObject(transform, "FBShareBTN", true);
        LeaderbaordsBTN = GlobalHelper.FindChildGameObject(transform, "LeaderbaordsBTN", true);

       
        // The leaderboard button's Image is kept so ModifyGpgsSprite can swap its sprite by login
        // state.
        _gpgsLeadeBoard = LeaderbaordsBTN.GetComponent<Image>();
        CheckNetConnectivy();
        ModifyGpgsSprite();


        IsIosMode = false;
    }
    /// <summary>
    /// Hides the share and leaderboard buttons while the store's item info has not loaded, and
    /// shows them otherwise.
    /// </summary>
    void CheckNetConnectivy()
    {
        if (FBShareBTN != null && LeaderbaordsBTN != null && !StoreManager.Instance.isItemsInfoLoaded)
        {
            FBShareBTN.SetActive(false);
            LeaderbaordsBTN.SetActive(false);
        }
        else
        {

            FBShareBTN.SetActive(true);
            LeaderbaordsBTN.SetActive(true);

        }
    }

    void OnEnable()
    {
        // The credit comes before the manager counter is zeroed, so the amount captured in Awake
        // is what gets added.
        StoreManager.Instance.AddCoins(_rewardsEarned, true);
        InGameManager.Instance.TimerModeCoinsEarned = 0;
        // Special modes skip the win and lose panels and show the score window instead.
        if ((!GameManager.Instance.IsSpecialMode()))
        {
            ShowWindow(0);
            _ResourceItem = GameObject.Find("Resources");
            ps = GameObject.Find("PlayerStats").GetComponent<PlayerStats>();
            Text WinTxt = null;


            if (WinTxt == null)
            {
                WinTxt = GlobalHelper.FindChildGameObject(transform, "WinTxt", true).GetComponent<Text>();
            }

            // The winner is matched by name against the enum names of the two teams; a name that
            // matches neither falls to the last branch.
            if (SessionManager.Instance.GetWinningTeamName() == GameManager.Instance.TeamA.ToString())
            {
                    if (ps != null)
                    {
                        ps.SaveUserDetails();
                    }

                    if (UserFlag != null)
                    {
                        if (GameManager.Instance.TeamA != Enums.Nation.None)
                        {
                            // The flag index is the nation's enum value minus one, so a nation
                            // with value 3 takes element 2; None is excluded by the check above.
                            if (_ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge.Length > 0)
                               UserFlag.sprite = _ResourceItem.GetComponent<ResourceItems>().TeamImages_Edge[(int)GameManager.Instance.TeamA - 1];

                        }
                    }
                    GameOverScreens[0].SetActive(true);
                    GameOverScreens[1].SetActive(false);
                    GameOverScreens[2].SetActive(false);

                    // In exhibition mode both buttons stay hidden until Claim is pressed, so the
                    // reward is claimed before the player can leave.
                    if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Exibition)
                    {
                        claimBTN.SetActive(true);
                        Buttons[0].gameObject.SetActive(false);
                        Buttons[1].gameObject.SetActive(false);
                    

                   
                        // The reward is overs times 2 times 5: 5 overs give 5*2*5 = 50 coins, or
                        // 5*2*2.5 = 25 when innings were skipped.
                        exhibitionRewards = (int)((GameMechanics.Instance.IsSkipInnings == true) ? GameManager.Instance.numberOfOvers * 2 * 2.5f : GameManager.Instance.numberOfOvers * 2 * 5);

                        RewardTXT.text = "" + exhibitionRewards;
                }
                    else {

                        claimBTN.SetActive(false);
                        Buttons[0].gameObject.SetActive(false);
                        Buttons[1].gameObject.SetActive(true);
                    }


               
               


                // A TeamA win shows an interstitial unless the mode is multiplayer or the session
                // was finished by watching a video.
                if (GameManager.Instance.GameMode != GameConsts.Enums.GameMode.MultiPlayer)
                {
                    if (!SessionManager.Instance.IsSessionCompletedByWatchingVideo)
                    {
                        PluginManager.AdManager.Instance.ShowInterstitial();
                    }
                }



            }

            else if (SessionManager.Instance.GetWinningTeamName() == GameManager.Instance.TeamB.ToString())
            {
                if (ps != null)
                {
                    ps.SaveUserDetails();
                }
                // A TeamB win shows both buttons at once and shows no interstitial.
                GameOverScreens[1].SetActive(true);
                GameOverScreens[0].SetActive(false);
                GameOverScreens[2].SetActive(false);
                Buttons[0].gameObject.SetActive(true);
                Buttons[1].gameObject.SetActive(true);


            }
            else
            {
                if (ps != null)
                {
                    ps.SaveUserDetails();
                }
                // Any other result shows both buttons, plus an interstitial unless the session was
                // finished by a video.
                GameOverScreens[2].SetActive(true);
                GameOverScreens[1].SetActive(false);
                GameOverScreens[0].SetActive(false);
                Buttons[0].gameObject.SetActive(true);
                Buttons[1].gameObject.SetActive(true);
                if (!SessionManager.Instance.IsSessionCompletedByWatchingVideo)
                {
                    PluginManager.AdManager.Instance.ShowInterstitial();
                }
            }


        }
        else
        {


            // Window 1 shows the score, the best score and the credited coin amount.
            ShowWindow(1);
            if (_timerModeScoreTxt)
            {
                _timerModeScoreTxt.text = GameMechanics.Instance.TScore.ToString();
            }
            if (_highModeScoreTxt)
            {
                _highModeScoreTxt.text = GameMechanics.Instance.THighscore.ToString();
            }
            if (_rewardScoreTxt)
            {
                _rewardScoreTxt.text = _rewardsEarned.ToString();
            }

            if (!SessionManager.Instance.IsSessionCompletedByWatchingVideo)
            {
                PluginManager.AdManager.Instance.ShowInterstitial();
            }



        }
        // The end-of-innings commentary plays only in tournament, exhibition and quick-play modes.
        if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Tournament || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.Exibition || GameManager.Instance.GameMode == GameConsts.Enums.GameMode.QuickPlay)
        {
            InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.Ing_end, true);
        }

        //escape
        onEscape = delegate ()
        {
            GameManager.Instance.LoadLevel(GameConsts.Enums.Scenes.MainMenu);
        };

        // Escape toggles the exit pop-up, based on whether it is currently shown.
        onEscape = delegate ()
        {
            DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
        };
    }




    void OnWatchingVideoAd(bool result)
    {
        if (result == true)
        {
        }
    }

    void OnDisable()
    {
        // Clearing the handler stops escape presses from acting while the screen is hidden.
        onEscape = null;
    }

    /// <summary>
    /// Shows window a and hides its neighbour: for a above 0 the one before it, for 0 the one
    /// after. So ShowWindow(1) shows window 1 and hides window 0; either call needs at least two
    /// windows.
    /// </summary>
    void ShowWindow(int a)
    {
        if (a > 0)
        {

            GameOverWindows[a].SetActive(true);
            GameOverWindows[a - 1].SetActive(false);


        }
        else
        {
            GameOverWindows[a].SetActive(true);
            GameOverWindows[a + 1].SetActive(false);

        }
    }

    /// <summary>
    /// Buttons are matched by GameObject name, so renaming a button in the scene stops its case
    /// from running; both restart names and both quit names save stats first.
    /// </summary>
    public override void OnClick(Button button)
    {
        base.OnClick (button);
        switch (button.name)
        {
            case "GO_Restart":
			case "replay":
                if (ps != null)
                {
                    ps.SaveUserDetails();
                }
                GameManager.Instance.RestartLevel();
                break;

            case "GO_Quit":
			case "MainMenu":
				if (ps != null)
				{
					ps.SaveUserDetails();
				}

				GameManager.Instance.LoadLevel(GameConsts.Enums.Scenes.MainMenu);



                break;

            case "FBShareBTN":
                break;

            case "LeaderbaordsBTN":

                if (PrivadorGPGS.GetInstance() != null)
                {
                    // The leaderboard display runs as a coroutine on this component, so it stops
                    // if this object is deactivated.
                    StartCoroutine(PrivadorGPGS.GetInstance().ShowLeaderBoards());
                }

                break;

            case "Claim":

                // Credits the reward computed in OnEnable, then hides Claim so it can be pressed
                // once per enable, and reveals the two buttons.
                StoreManager.Instance.AddCoins(exhibitionRewards, true);
                claimBTN.SetActive(false);
                Buttons[0].gameObject.SetActive(true);
                Buttons[1].gameObject.SetActive(true);

                if(GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
                {
                    PluginManager.AdManager.Instance.ShowInterstitial();
                }
                break;

        }


    }


    /// <summary>
    /// Shows the on sprite when signed in to the games service and the off sprite otherwise. This
    /// happens only when the image and both sprites are present, and the sprite is written only
    /// when it differs.
    /// </summary>
    void ModifyGpgsSprite()
    {
        if (!PrivadorGPGS.GetInstance().isLoggedIn())
        {

            if (_gpgsLeadeBoard && GPGSLeaderOff != null && GPGSLeaderOn != null)
            {

              
                if (_gpgsLeadeBoard.sprite != GPGSLeaderOff)
                {
                    _gpgsLeadeBoard.sprite = GPGSLeaderOff;
                }


            }
        }
        else if (PrivadorGPGS.GetInstance().isLoggedIn())
        {
            if (_gpgsLeadeBoard && GPGSLeaderOff != null && GPGSLeaderOn != null)
            {


                if (_gpgsLeadeBoard.sprite != GPGSLeaderOn)
                {
                    _gpgsLeadeBoard.sprite = GPGSLeaderOn;
                }


            }
        }
    }

    void Start()
    {
        // Unity runs Start after Awake and the first OnEnable, so the screen ID is set only after
        // that first enable has run.
        screenID = UIEnums.UIScreenID.GameOver;

        GameManager.Instance.SetTargetScore(null);

    }

}

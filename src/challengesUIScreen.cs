/*
 * A challenge list screen like the one in challenges.cs, with changes: the chosen challenge comes
 * from a challengeinfoObj on the pressed button itself, and no reset is called. Lit stars use
 * sprites from an array. The details show a bat or ball image by challenge type plus a reward
 * total. A Coins button opens the coin store, and Play picks a random opponent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Privador;
using Privador.GameConsts;
using Privador.UI;

public class challengesUIScreen : UIScreen {
    public int i;
    /// <summary>
    /// Lit-star sprites: index 1 is used for the first two stars and index 0 for the third, so at
    /// least two entries are needed once any star is earned.
    /// </summary>
    public Sprite[] starSpriteOn;
    public Sprite starSpriteOff;
    public Image[] _starImgs;
    public Text _challengeID, ChallengeDescription, _oneStarDescTxt, _twoStarDescTxt, _threeStarDescTxt,RewardText;
    public GameObject challengeElement;
    public Sprite BatImg, BallImg;
    public Image challengeDecImg;
    bool AddChallenges;

    public override void Awake()
    {
        base.Awake();
    }

    // Update is called once per frame
    public override void Update() {
        base.Update();
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "PlayChallenge":
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.EX_Challenge, true);
            ChallengeUI chaUI = null;
            // The pressed button must carry a challengeinfoObj component that holds its
            // ChallengeUI.
            if(button.GetComponent<challengeinfoObj>().ChallengeUIObj != null)
            {
                chaUI = button.GetComponent<challengeinfoObj>().ChallengeUIObj;
            }
            if (chaUI != null)
            {
                ChallengeManager.Instance.currentChallenge = chaUI.RespectiveChallenge;
            }
            Debug.Log(chaUI.RespectiveChallenge.primaryConditions.oversLimit);
            GameManager.Instance.numberOfOvers = chaUI.RespectiveChallenge.primaryConditions.oversLimit;
            UpdateChallengeInfo(chaUI);
            if (_starImgs.Length > 0 && starSpriteOn != null && starSpriteOff != null)
            {
                // For n stars earned, the first n images get lit sprites; with 3, the third image
                // takes a different array entry from the first two.
                switch ((int)ChallengeSaveSystem.Instance.GetStarsAchievedByChallengeId(chaUI.RespectiveChallenge.challengeID))
                {
                    case 0:
                    _starImgs[0].sprite = starSpriteOff;
                    _starImgs[1].sprite = starSpriteOff;
                    _starImgs[2].sprite = starSpriteOff;
                    break;
                    case 1:
                    _starImgs[0].sprite = starSpriteOn[1];
                    _starImgs[1].sprite = starSpriteOff;
                    _starImgs[2].sprite = starSpriteOff;
                    break;
                    case 2:
                    _starImgs[0].sprite = starSpriteOn[1];
                    _starImgs[1].sprite = starSpriteOn[1];
                    _starImgs[2].sprite = starSpriteOff;
                    break;
                    case 3:
                    _starImgs[0].sprite = starSpriteOn[1];
                    _starImgs[1].sprite = starSpriteOn[1];
                    _starImgs[2].sprite = starSpriteOn[0];
                    break;
                }
            }
            break;

            case "Settings":
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Options, true);
            break;
            case "Play":
            GameManager.Instance.TeamA = Enums.Nation.India;
            // The opponent comes from GetRandomTeam with false passed, not a fixed team.
            GameManager.Instance.TeamB = GameManager.Instance.GetRandomTeam(false);
            GameManager.Instance.LoadLevel(GameManager.Instance.GetRandomStadium());
            break;
            case "Prev":
            GetComponent<ScrollViewCanvas>().MoveRight();
            break;
            case "Next":
            GetComponent<ScrollViewCanvas>().MoveLeft();
            break;
            case "Coins":
                // Coins opens the coin store screen.
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.StoreCoinsScreen, true);
                break;
        }
    }

    void UpdateChallengeInfo(ChallengeUI cUI)
    {
        ChallengeDescription.text = cUI.RespectiveChallenge.description.ToString();
        // Batting challenges show BatImg; every other challenge shows BallImg.
        if (cUI.RespectiveChallenge.IsBattingChallenge())
        {
            challengeDecImg.sprite = BatImg;
        }
        else
        {
            challengeDecImg.sprite = BallImg;
        }
        if (_oneStarDescTxt)
        {
            _oneStarDescTxt.text = "1 " + TextUtils.Get(Locale.STAR)  + " : " + cUI.RespectiveChallenge.primaryConditions.description;
        }
        if (_twoStarDescTxt)
        {
            _twoStarDescTxt.text = "2 " + TextUtils.Get(Locale.STARS) + " : " + cUI.RespectiveChallenge.twoStarConditions.description;
        }
        if (_threeStarDescTxt)
        {
            _threeStarDescTxt.text = "3 " + TextUtils.Get(Locale.STARS) + " : " + cUI.RespectiveChallenge.threeStarConditions.description;
        }
        _challengeID.text = cUI.RespectiveChallenge.challengeID.ToString();
        // The reward shown is what GetTotalReward returns for 3, next to the three star
        // descriptions.
        RewardText.text = cUI.RespectiveChallenge.GetTotalReward(3).ToString();
    }
}

/*
 * Drives a challenge list screen. Pressing a challenge's PlayChallenge button opens the
 * EX_Challenge screen, makes that challenge current in ChallengeManager and sets the number of
 * overs from its primary conditions. It then resets the challenge, fills the description and
 * per-star condition texts, and lights stars to match the saved result. Other buttons open
 * settings, start a quick India match at a random stadium, or scroll the list through
 * ScrollViewCanvas.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Privador;
using Privador.GameConsts;
using Privador.UI;

public class challenges : UIScreen
{
    public int i;
    public UnityEngine.Sprite starSpriteOn, starSpriteOff;
    public Image[] _starImgs;
    public Text _challengeID, ChallengeDescription, _oneStarDescTxt,_twoStarDescTxt,_threeStarDescTxt;

    public override void Awake()
    {
        base.Awake();
    }

    // Update is called once per frame.
    public override void Update()
    {
        base.Update();
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "PlayChallenge":
            // The screen change is requested first; the texts and stars below are still filled
            // during this same click.
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.EX_Challenge, true);

            // The ChallengeUI is looked up from the button up through its parents, so the button
            // must sit under its challenge's element.
            var chaUI = button.GetComponentInParent<ChallengeUI>();
            if(chaUI != null)
            {
                ChallengeManager.Instance.currentChallenge = chaUI.RespectiveChallenge;
            }

            GameManager.Instance.numberOfOvers = chaUI.RespectiveChallenge.primaryConditions.oversLimit;
            // ResetChallenge acts on whatever is current, so it has to follow the assignment above
            // to reach the chosen challenge.
            ChallengeManager.Instance.currentChallenge.ResetChallenge();

            UpdateChallengeInfo(chaUI);

            if (_starImgs.Length > 0 && starSpriteOn != null && starSpriteOff != null)
            {
                // The number of stars earned lights that many images from the left; 2, for
                // example, gives on, on, off. Any value outside 0 to 3 leaves the images as they
                // were, and a non-empty array needs three images.
                switch ((int)ChallengeSaveSystem.Instance.GetStarsAchievedByChallengeId(chaUI.RespectiveChallenge.challengeID))
                {
                    case 0:
                    _starImgs[0].sprite = starSpriteOff;
                    _starImgs[1].sprite = starSpriteOff;
                    _starImgs[2].sprite = starSpriteOff;
                    break;
                    case 1:
                    _starImgs[0].sprite = starSpriteOn;
                    _starImgs[1].sprite = starSpriteOff;
                    _starImgs[2].sprite = starSpriteOff;
                    break;
                    case 2:
                    _starImgs[0].sprite = starSpriteOn;
                    _starImgs[1].sprite = starSpriteOn;
                    _starImgs[2].sprite = starSpriteOff;
                    break;
                    case 3:
                    _starImgs[0].sprite = starSpriteOn;
                    _starImgs[1].sprite = starSpriteOn;
                    _starImgs[2].sprite = starSpriteOn;
                    break;
                }
            }
            break;

            case "Settings":
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Options, true);
            break;
            case "Play":
            // TeamB comes from GetAustraliaTeam, called with India, the TeamA set just above.
            GameManager.Instance.TeamA = Enums.Nation.India;
            GameManager.Instance.TeamB = GameManager.Instance.GetAustraliaTeam(Enums.Nation.India);
            GameManager.Instance.LoadLevel(GameManager.Instance.GetRandomStadium());
            break;
            case "Prev":
            // Prev calls MoveRight and Next calls MoveLeft on the ScrollViewCanvas.
            GetComponent<ScrollViewCanvas>().MoveRight();
            break;
            case "Next":
            GetComponent<ScrollViewCanvas>().MoveLeft();
            break;
        }
    }

    void UpdateChallengeInfo(ChallengeUI cUI)
    {
        ChallengeDescription.text = cUI.RespectiveChallenge.description .ToString();
        if (_oneStarDescTxt)
        {
            // Each line reads as the count, the localized STAR or STARS word, then that tier's
            // condition, in the form "2 <STARS> : <description>".
            _oneStarDescTxt.text = "1 "+TextUtils.Get(Locale.STAR) + " : " + cUI.RespectiveChallenge.primaryConditions.description;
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
    }
}

/*
 * Drives one entry in the challenge list. Init binds the entry to a Challenge, records its list
 * position and saved star state, and paints the earned stars with sprites taken from the parent
 * ChallengesUIManager. Update then polls the save system every frame, enabling the play button
 * only up to the most recent unlocked challenge and repainting the stars when the saved star value
 * changes.
 */
using Privador;
using UnityEngine;
using Privador.GameConsts;
using UnityEngine.UI;


public class ChallengeUI : MonoBehaviour
{

    private Text _titleText;
    private Image _challengeImg;
    private Text _descriptionText;
    private Image[] _starImgs;
    private Sprite[] _starImg;
    private Button _playChallengeButton;
    [SerializeField]
    private Challenge _respectiveChallenge;
    private Enums.ChallengeStarType _challengeStarType;
    /// <summary>
    /// Position of the challenge in ChallengeManager.challenges; it stays -1 until Init runs.
    /// </summary>
    private int _challengeIndex = -1;

    /// <summary>
    /// All challenges screen will access this property
    /// to get challenge data
    /// </summary>
    public Challenge RespectiveChallenge
    {
        get
        {
            return _respectiveChallenge;
        }
    }

    void Awake()
    {
        // Every Image under StarPanel becomes one star slot, in hierarchy order, including
        // StarPanel's own Image if it has one.
        _starImgs = GlobalHelper.FindChildGameObject(transform,"StarPanel",true).GetComponentsInChildren<Image>();
        _playChallengeButton =GlobalHelper.FindChildGameObject(transform,"PlayChallenge",true).GetComponent<Button>();
    }

    /// <summary>
    /// Intialize the UI according to the challenge
    /// </summary>
    /// <param name="challenge">challenge respective to that UI</param>
    public void Init(Challenge challenge)
    {
        _respectiveChallenge = challenge;
        _challengeStarType = ChallengeSaveSystem.Instance.GetStarsAchievedByChallengeId(challenge.challengeID);

        if (_titleText)
            _titleText.text = TextUtils.Get(Locale.CHALLENGE) + challenge.challengeID;


        if (_challengeImg)
            _challengeImg.sprite = challenge.challengeSprite;


        if (_descriptionText)
            _descriptionText.text = challenge.description;

        _challengeIndex = ChallengeManager.Instance.challenges.IndexOf(challenge);

        InitStars();
    }


    private void InitStars()
    {
        _starImg = GetComponentInParent<ChallengesUIManager>().starSprite;
        if (_starImgs.Length > 0 && _starImg != null)
        {
            int achieved = (int)ChallengeSaveSystem.Instance.GetStarsAchievedByChallengeId(_respectiveChallenge.challengeID);
            for (int i = 0; i < achieved; i++)
            {

                // The third star (index 2) uses starSprite[0] and the first two use starSprite[1];
                // with 3 achieved, slots 0 and 1 get [1] and slot 2 gets [0], while slots at or
                // above the achieved count keep their current sprite.
                if (i == 2)
                {
                    _starImgs[i].sprite = _starImg[0];
                }
                else
                {
                    _starImgs[i].sprite = _starImg[1];
                }
            }
        }
    }

    private void Update()
    {
        if (_playChallengeButton)
        {
            // Unlocking compares list position, not challenge ID: index 4 becomes playable once
            // the save system reports 4 or more.
            _playChallengeButton.interactable = (_challengeIndex <= ChallengeSaveSystem.Instance.GetRecentUnlockedChallenge());
        }

        // InitStars runs again only when the saved star value differs from the recorded one, and
        // the new value is then recorded.
        if (_challengeStarType != ChallengeSaveSystem.Instance.GetStarsAchievedByChallengeId(_respectiveChallenge.challengeID))
        {
            InitStars();
            _challengeStarType = ChallengeSaveSystem.Instance.GetStarsAchievedByChallengeId(_respectiveChallenge.challengeID);
        }
    }
}

/*
 * Builds the challenge selection grid once ChallengeManager reports it is initialized, on the
 * first eligible frame of Update. It adds Count / 7 button sets under the scene object named
 * Scroll_Panel, each holding up to two button groups of up to four challenge elements, and walks
 * the challenge list with the counter i. Each element gets a bat or ball icon, a locked or
 * unlocked number label, a click listener forwarding to challengesUIScreen and a ChallengeUI bound
 * to its challenge. Setting _isDisplayed then stops further builds.
 */
using Privador;
using UnityEngine;
using UnityEngine.UI;

public class ChallengesUIManager : MonoBehaviour
{
    public GameObject challengeElement;
    public GameObject Buttons;
    public GameObject Buttons_Set;
    /// <summary>
    /// Index of the next challenge to place; it is never reset, so it carries across sets, groups
    /// and frames.
    /// </summary>
    int i;
    /// <summary>
    /// ChallengeUI.InitStars reads this array through GetComponentInParent.
    /// </summary>
    public Sprite[] starSprite;
    [SerializeField]
    private bool _isDisplayed;
    public int stars;
    public Sprite BatChallenge;
    public Sprite BallChallenge;
    public challengesUIScreen _challenge;
    private int _challengeIndex = -1;
    // Use this for initialization
    void Start()
    {
        i = 0;
        // May be null when no challengesUIScreen is above this object, in which case the elements
        // get no click listener.
        _challenge = GetComponentInParent<challengesUIScreen>();
    }

    // Update is called once per frame
    void Update()
    {

        if (ChallengeManager.Instance && ChallengeManager.Instance.IsInitialized && !_isDisplayed)
        {
            // Example with 14 challenges: 14 / 7 gives 2 sets; set 0 takes challenges 0 to 7 in
            // two groups of four, and set 1 takes 8 to 11 in its first group and 12 to 13 in its
            // second, where the l loop stops at the end of the list.
            for (int j = 0; j < ChallengeManager.Instance.challenges.Count / 7; j++)
            {
                // A set is started only while at least three challenges remain (i < Count - 2),
                // and a group only while at least two remain.
                if (i < ChallengeManager.Instance.challenges.Count - 2)
                {
                    GameObject button_set = Instantiate(Buttons_Set);
                    button_set.name = "ButtonSet_" + j;
                    button_set.transform.SetParent(GameObject.Find("Scroll_Panel").transform, false);

                    for (int k = 0; k < 2; k++)
                    {
                        if (i < ChallengeManager.Instance.challenges.Count - 1)
                        {
                            GameObject button_parent = Instantiate(Buttons);
                            button_parent.name = "Button_" + k;
                            button_parent.transform.SetParent(button_set.transform, false);
                            for (int l = 0; l < 4 && i < ChallengeManager.Instance.challenges.Count; l++)
                            {
                                GameObject SubChild = Instantiate(challengeElement);
                                if (ChallengeManager.Instance.challenges[i].IsBattingChallenge())
                                {

                                    GlobalHelper.FindChildGameObject(SubChild.transform,"Challenge_Icon", true)
                                     .GetComponent<Image>().sprite = BatChallenge;

                                }
                                else
                                {
                                    GlobalHelper.FindChildGameObject(SubChild.transform, "Challenge_Icon", true)
                                    .GetComponent<Image>().sprite = BallChallenge;

                                }
                                // Equals i unless the same Challenge object appears earlier in the
                                // list, because IndexOf returns the first match.
                                _challengeIndex = ChallengeManager.Instance.challenges.IndexOf(ChallengeManager.Instance.challenges[i]);
                                SubChild.transform.SetParent(button_parent.transform, false);
                                SubChild.name = "Challenge_" + ChallengeManager.Instance.challenges[i].challengeID;
                                // The challenge ID goes on the locked or the unlocked label,
                                // depending on whether the element's list index is at or below the
                                // most recent unlocked index.
                                bool isUnlocked = _challengeIndex <= ChallengeSaveSystem.Instance.GetRecentUnlockedChallenge();
                                if (!isUnlocked)
                                {
                                    GlobalHelper.FindChildGameObject(SubChild.transform, "Challenge_No_Locked", true).SetActive(true);
                                    GlobalHelper.FindChildGameObject(SubChild.transform, "Challenge_No_Locked", true)
                                       .GetComponent<Text>().text = ChallengeManager.Instance.challenges[i].challengeID.ToString();
                                }
                                else
                                {
                                    GlobalHelper.FindChildGameObject(SubChild.transform, "Challenge_No_Unlocked", true).SetActive(true);
                                    GlobalHelper.FindChildGameObject(SubChild.transform, "Challenge_No_Unlocked", true)
                                          .GetComponent<Text>().text = ChallengeManager.Instance.challenges[i].challengeID.ToString();
                                }
                                // button is declared inside the loop, so each listener captures
                                // its own element's button.
                                Button button = SubChild.GetComponentInChildren<Button>();
                                if (_challenge)
                                {
                                    button.onClick.AddListener(() => _challenge.OnClick(button));

                                }
                                ChallengeUI _challengeUI = SubChild.GetComponent<ChallengeUI>();
                                if (_challengeUI)
                                {
                                    _challengeUI.Init(ChallengeManager.Instance.challenges[i]);
                                }
                                if (i < ChallengeManager.Instance.challenges.Count)
                                {
                                    i++;
                                }

                            }
                        }
                    }
                }
                else
                    return;
            }
            // The early return above skips this line, so _isDisplayed stays false and the check
            // repeats next frame; because i is not reset, the set condition fails again and
            // nothing more is added.
            _isDisplayed = true;
        }
    }
}

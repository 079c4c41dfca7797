/*
 * Fills the in-game objectives panel for the current game mode and toggles it open or shut. Story,
 * Series and DailyChallenge modes show only a gameplay description from their manager, hide the
 * three star lines and shrink the panel to 110 high. Any other mode reads ChallengeManager's
 * current challenge, shows a description plus one line per star condition and uses a height of
 * 440. The Objectives button opens or closes the panel and pauses the game while it is open.
 * EnableTick briefly opens the panel to reveal a star's tick image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;
using GameMode = Privador.GameConsts.Enums.GameMode;

/// <summary>
/// Handles the Challenges objectives data on the inGame screen
/// </summary>
public class ChallengeInfoHUD : MonoBehaviour
{
    private const float HEIGHT_NORMAL = 440;
    private const float HEIGHT_SMALL = 110;

    private Text _description;
    private Text _oneStarTxt;
    private Text _twoStarTxt;
    private Text _threeStarTxt;

    private Animator _animator;

    private int IsOpen_AnimID = Animator.StringToHash("IsOpen");

    // Use this for initialization
    void Awake()
    {
        // All four child lookups assume the children exist. GetComponent is called on the result
        // without a null check.
        _description = GlobalHelper.FindChildGameObject(transform, "Desc", true).GetComponent<Text>();
        _oneStarTxt = GlobalHelper.FindChildGameObject(transform, "1StarDesc", true).GetComponent<Text>();
        _twoStarTxt = GlobalHelper.FindChildGameObject(transform, "2StarDesc", true).GetComponent<Text>();
        _threeStarTxt = GlobalHelper.FindChildGameObject(transform, "3StarDesc", true).GetComponent<Text>();

        _animator = GetComponent<Animator>();

        foreach (Button b in GetComponentsInChildren<Button>(true))
        {
            // Each lambda captures its own copy, so every listener receives its own button rather
            // than a shared loop variable.
            var boundB = b;
            b.onClick.AddListener(() => { OnClick(boundB); });
        }
    }

    private void OnEnable()
    {
		// The three scripted modes differ only in which manager supplies the description. Each
		// clears and hides the star lines so stale challenge text cannot show.
		if (GameManager.Instance.GameMode == GameMode.Story) {
			if (_description) {
				_description.text = StoryModeManager.Instance.currentStoryChallenge.GetStoryGameplay ();
			}

			if (_oneStarTxt) {
				_oneStarTxt.text = string.Empty;
				_oneStarTxt.gameObject.SetActive (false);
			}

			if (_twoStarTxt) {
				_twoStarTxt.text = string.Empty;
				_twoStarTxt.gameObject.SetActive (false);
			}

			if (_threeStarTxt) {
				_threeStarTxt.text = string.Empty;
				_threeStarTxt.gameObject.SetActive (false);
			}
			GetComponent<RectTransform> ().sizeDelta = new Vector2(GetComponent<RectTransform> ().sizeDelta.x,HEIGHT_SMALL);
		} else if (GameManager.Instance.GameMode == GameMode.Series) {		
			if (_description) {
				_description.text = SeriesModeManager.Instance.currentSeriesChallenges.GetStoryGameplay ();
			}

			if (_oneStarTxt) {
				_oneStarTxt.text = string.Empty;
				_oneStarTxt.gameObject.SetActive (false);
			}

			if (_twoStarTxt) {
				_twoStarTxt.text = string.Empty;
				_twoStarTxt.gameObject.SetActive (false);
			}

			if (_threeStarTxt) {
				_threeStarTxt.text = string.Empty;
				_threeStarTxt.gameObject.SetActive (false);
			}
			GetComponent<RectTransform> ().sizeDelta = new Vector2(GetComponent<RectTransform> ().sizeDelta.x,HEIGHT_SMALL);
		} else if (GameManager.Instance.GameMode == GameMode.DailyChallenge) {		
			if (_description) {
				_description.text = DailyTaskManager.Instance.currentTask.GetStoryGameplay ();
			}

			if (_oneStarTxt) {
				_oneStarTxt.text = string.Empty;
				_oneStarTxt.gameObject.SetActive (false);
			}

			if (_twoStarTxt) {
				_twoStarTxt.text = string.Empty;
				_twoStarTxt.gameObject.SetActive (false);
			}

			if (_threeStarTxt) {
				_threeStarTxt.text = string.Empty;
				_threeStarTxt.gameObject.SetActive (false);
			}
			GetComponent<RectTransform> ().sizeDelta = new Vector2(GetComponent<RectTransform> ().sizeDelta.x,HEIGHT_SMALL);
		}
		else {

			// Without a ChallengeManager the panel keeps whatever text and size it had from
			// before.
			if (ChallengeManager.Instance == null) {
				return;
			}

			if (_description) {
				_description.text = ChallengeManager.Instance.currentChallenge.description;
			}

			if (_oneStarTxt) {
				_oneStarTxt.gameObject.SetActive (true);
				// Each star line reads as "N <localized star word> : <condition description>".
				_oneStarTxt.text = "1 " + TextUtils.Get (Locale.STAR_S) + " : " + ChallengeManager.Instance.currentChallenge.primaryConditions.description;
			}

			if (_twoStarTxt) {
				_twoStarTxt.gameObject.SetActive (true);
				_twoStarTxt.text = "2 " + TextUtils.Get (Locale.STAR_S) + " : " + ChallengeManager.Instance.currentChallenge.twoStarConditions.description;
			}

			if (_threeStarTxt) {
				_threeStarTxt.gameObject.SetActive (true);
				_threeStarTxt.text = "3 " + TextUtils.Get (Locale.STAR_S) + " : " + ChallengeManager.Instance.currentChallenge.threeStarConditions.description;
			}
			GetComponent<RectTransform> ().sizeDelta = new Vector2(GetComponent<RectTransform> ().sizeDelta.x,HEIGHT_NORMAL);
		}
    }

    public void EnableTick(int starCount)
    {
        // Values outside 1 to 3 are ignored because only three star lines exist.
        if (starCount < 1 || starCount > 3)
        {
            return;
        }

        StartCoroutine("ShowTick", starCount);
    }

    private void OnClick(Button b)
    {
        switch (b.name)
        {
            case "Objectives":
                if (_animator)
                {
                    _animator.SetBool(IsOpen_AnimID, !_animator.GetBool(IsOpen_AnimID));
                    // The pause state mirrors the new open state, so closing the panel resumes
                    // play.
                    GameManager.Instance.Pause(_animator.GetBool(IsOpen_AnimID));
                }
                break;

            default:
                break;
        }
    }

    IEnumerator ShowTick(int starCount)
    {
        // Opens the panel, waits 0.2 s, then enables the first Image found under the chosen star
        // line. The panel closes after another 1.5 s. This path does not call Pause.
        _animator.SetBool(IsOpen_AnimID, true);
        yield return new WaitForSeconds(0.2f);
        if (starCount == 1)
        {
            _oneStarTxt.transform.GetComponentInChildren<Image>().enabled = true;
        }
        else if (starCount == 2)
        {
            _twoStarTxt.transform.GetComponentInChildren<Image>().enabled = true;
        }
        else if (starCount == 3)
        {
            _threeStarTxt.transform.GetComponentInChildren<Image>().enabled = true;

        }
        yield return new WaitForSeconds(1.5f);
        _animator.SetBool(IsOpen_AnimID, false);
    }
}

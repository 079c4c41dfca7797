/*
 * Result screen for a finished challenge. On enable it shows the win or loss panel from the
 * challenge status. In challenge and daily challenge modes it also sets the reward and runs
 * ShowStars, which lights one star every 0.3 s and then opens the claim popup. Claiming credits
 * the coins and reveals the menu, retry and next buttons that Awake hid. The challenge is reset
 * after its result is read.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Privador.GameConsts;
using Privador.GameConsts.Enums;
using Privador.UI;
using System.Collections.Generic;
using Privador;
using PluginManager;

public class ChallengeCompleteUI : UIScreen {

	Text _header;
	GameObject _winObj;
	GameObject _lostObj;
	public GameObject Menu;
	public GameObject Replay;
	public GameObject NextChallenge;
    public GameObject retry;
	public GameObject Stars;
	int _currentChallengeReward;
	public Text RewardsText;
	public GameObject ClaimRewards;
	public GameObject MenuWin;
	public GameObject RetryWin;
	List<Toggle> starToggles = new List<Toggle>();

	// Use this for initialization
	public override void Awake () {
		base.Awake ();
		RetryWin.SetActive (false);
		MenuWin.SetActive (false);
		NextChallenge.SetActive(false);
		starToggles = new List <Toggle> (GlobalHelper.FindChildGameObject (transform, "Win", true).GetComponentsInChildren<Toggle> (true)); 	
		_winObj = GlobalHelper.FindChildGameObject (transform, "Win", true);
		_lostObj = GlobalHelper.FindChildGameObject (transform, "Lost", true);
		// Zeroed so that Claim credits nothing until OnEnable sets this challenge's reward.
		GameMechanics.Instance.RewardCoins = 0;
	}
	public override void OnClick(Button button )
	{
		base.OnClick (button);
		switch (button.name) {
		case "Replay":
            case "Retry":
			GameManager.Instance.RestartLevel ();
			break;
		case "NextChallenge":
			SessionManager.Shownextchallenge = true;
			// Moves to the next challenge in list order and wraps to the first after the last;
			// with 5 challenges, index 4 goes to 0. The overs limit is copied before the level
			// restarts.
			var index = ChallengeManager.Instance.challenges.IndexOf (ChallengeManager.Instance.currentChallenge);
			index++;
			if (index > (ChallengeManager.Instance.challenges.Count - 1))
				index = 0;
			ChallengeManager.Instance.currentChallenge = ChallengeManager.Instance.challenges [index];
			GameManager.Instance.numberOfOvers = ChallengeManager.Instance.currentChallenge.primaryConditions.oversLimit;
			ChallengeManager.Instance.currentChallenge.ResetChallenge ();
			GameManager.Instance.RestartLevel ();
			break;
		case "Menu":
			SingleTon<GameManager>.Instance.LoadLevel (Scenes.MainMenu);
			break;
		case "Claim":
                GlobalHelper.FindChildGameObject(ClaimRewards.transform, "RewardsClaimed", true).GetComponent<Text>().text = TextUtils.Get(Locale.CLAIMED);
                ClaimRewards.SetActive(false);
                MenuWin.SetActive(true);
                RetryWin.SetActive(true);
                NextChallenge.SetActive(true);

                // Coins are added only when a positive reward was set.
                if (GameMechanics.Instance.RewardCoins > 0)
                {
                    StoreManager.Instance.AddCoins(GameMechanics.Instance.RewardCoins, true);
                }
                break;
		}
	}
	void OnEnable()
	{
        if (ChallengeManager.Instance) 
        {
            var challenge = ChallengeManager.Instance.currentChallenge;
            if (challenge == null)
                return;
            if (challenge.challengeStatus == ChallengeStatus.Failed)
            {
                if ((GameManager.Instance.GameMode == GameMode.Challenge) || (GameManager.Instance.GameMode == GameMode.DailyChallenge))
                {
                    Menu.SetActive(true);
                    Replay.SetActive(true);
                }
                _winObj.SetActive(false);
                _lostObj.SetActive(true);

            }
            else if (challenge.challengeStatus == ChallengeStatus.Completed)
            {
                if ((GameManager.Instance.GameMode == GameMode.Challenge) || (GameManager.Instance.GameMode == GameMode.DailyChallenge))
                {
                    Stars.SetActive(true);
                }
                _winObj.SetActive(true);
                _lostObj.SetActive(false);


                // Story progress advances only on a win outside daily challenges.
                if (GameManager.Instance.GameMode != GameMode.DailyChallenge)
                    SetStorymodeProgress();

            }
            if ((GameManager.Instance.GameMode == GameMode.Challenge) || (GameManager.Instance.GameMode == GameMode.DailyChallenge))
            {
                // ShowStars indexes starToggles up to the star count, so a count above the
                // toggles, or no toggles at all, returns early. That early return also skips the
                // reset and the escape handler below.
                if ((challenge.challengeProgressTracker.Stars > starToggles.Count) || starToggles.Count == 0)
                {
                    return;
                }
                GameMechanics.Instance.RewardCoins = challenge.GetAchievedReward();
                RewardsText.text = challenge.GetAchievedReward().ToString();

                StartCoroutine("ShowStars", challenge.challengeProgressTracker.Stars);

            }

            // Runs after the status, stars and reward have been read into this screen.
            challenge.ResetChallenge();
		}
		onEscape	= () => {
			DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
		};
	}
	void OnDisable()
	{
		onEscape = null;
	}

	/// <summary>
	/// Waits a frame, then turns on the first stars toggles one at a time, 0.3 s apart; zero stars
	/// goes straight to the claim popup.
	/// </summary>
	IEnumerator ShowStars(int stars)
	{
		int count = 0;
		yield return new WaitForEndOfFrame ();
		while(count<stars)
		{
			starToggles [count].isOn = true;
			yield return new WaitForSeconds (0.3f);
			count++;
		}

		ClaimRewardsPopUp ();
	}
	
	void ClaimRewardsPopUp()
	{
		ClaimRewards.SetActive (true);
            PluginManager.AdManager.Instance.ShowInterstitial();
	}

	void SetStorymodeProgress()
	{
		// Moves the saved index one step on, capped at the last challenge: with 5 challenges a
		// saved 4 stays 4, and a saved 2 becomes 3.
		var iToatlChallenge = ChallengeManager.Instance.challenges.Count;
		var currentIndex = SaveManager.GetInt ("S@Index", 0);
		
		currentIndex = currentIndex + 1 < iToatlChallenge ? currentIndex + 1
			: iToatlChallenge - 1;

		StoryModeManager.Instance.StoryModeCurrentIndex = currentIndex;
	}
	
}

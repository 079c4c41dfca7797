/*
 * Shows the result of a multiplayer challenge. Awake caches the Win and Lost panels and the star
 * toggles under Win. Start shows one panel based on ChallengeManager's current challenge status.
 * The Menu button loads the main menu scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.Persistence;
using Privador.UI;
using Privador.GameConsts.Enums;

public class MultiplayerChallengeCompleteUI : UIScreen 
{
    private Text _header;
    private GameObject _winObj;
    private GameObject _lostObj;
    List<Toggle> starToggles = new List<Toggle>();
    public override void Awake()
    {
        base.Awake();
        
        starToggles = new List<Toggle>(GlobalHelper.FindChildGameObject(transform,"Win").GetComponentsInChildren<Toggle>(true));
        _winObj = GlobalHelper.FindChildGameObject(transform,"Win");
        _lostObj = GlobalHelper.FindChildGameObject(transform,"Lost");
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);

        switch (button.name)
        {
            case "ChallengeFriend":
                break;
            case "Menu":
                GameManager.Instance.LoadLevel(Scenes.MainMenu);
                break;

        }
    }


    void Start()
    {
       // The panels keep their scene state when there is no manager, no current challenge, or a
       // status other than Failed or Completed.
       if(ChallengeManager.Instance){
        Challenge challenge = ChallengeManager.Instance.currentChallenge;
        if(challenge == null)
            return;
		if(challenge.challengeStatus == ChallengeStatus.Failed)
        {
            _winObj.SetActive(false);
            _lostObj.SetActive(true);
        }
		else if(challenge.challengeStatus == ChallengeStatus.Completed)
        {
            _winObj.SetActive(true);
            _lostObj.SetActive(false);
        }
       }
    }
}

/*
 * Shows the match fee popup. Start wires each child button to OnClick and writes the fee and
 * reward amounts into the FeeCoins and RewardCoins labels. Pay deducts the fee through the
 * StoreManager singleton, hides the popup and opens the tournament match centre; Back only hides
 * the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;

public class MatchFeePopUp : MonoBehaviour {

    int matchFee = 50;
    int rewardCoins = 100;

    // Use this for initialization
    void Start () {
        Button[] buttons = GetComponentsInChildren<Button>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            // Copying into a local gives each lambda its own button, so every listener passes the
            // button it was added to.
            Button b = buttons[i];
            buttons[i].onClick.AddListener(() =>
            {
                this.OnClick(b);
            });
        }

        GlobalHelper.FindChildGameObject(transform, "FeeCoins", true).GetComponent<Text>().text = matchFee.ToString();
        GlobalHelper.FindChildGameObject(transform, "RewardCoins", true).GetComponent<Text>().text = rewardCoins.ToString();
    }
	
	void OnClick(Button button)
    {
        switch (button.name)
        {
            case "Pay":
                {
                    // With too few coins, or no StoreManager, the click does nothing and the popup
                    // stays open.
                    if (SingleTon<StoreManager>.Instance != null && SingleTon<StoreManager>.Instance.HasEnoughCoins(this.matchFee))
                    {
                        // The fee is taken off by adding its negative, e.g. a fee of 50 adds -50
                        // coins.
                        SingleTon<StoreManager>.Instance.AddCoins(-this.matchFee, false);
                        this.ClosePopUp();
                        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments_MatchCenter, true);
                    }
                }
                break;
            case "Back":
                this.ClosePopUp();
                break;
        }
    }

    void ClosePopUp()
    {
        gameObject.SetActive(false);
    }
}

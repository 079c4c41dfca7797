/*
 * Drives the revive panel. Awake wires every child button to OnClick, fills in the coins-to-revive
 * label and caches the revive count text, the use-revive button and the video button. Each enable
 * refreshes the count and the use-revive button. It shows the buy panel only when no revives are
 * left, and enables coin and video revives from the coin balance and ad availability. Buying a
 * bundle deducts coins, adds revives and hides the buy panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;

public class SaveWicket : MonoBehaviour 
{
	GameObject grev;
	GameObject gr;
	GameObject buyRevivePanel;
	GameObject revVideoBtn;

	/// <summary>
	/// PlayerPrefs key whose value records that the InitialMsg notice has already been shown once.
	/// </summary>
	string prefsKeyMsg = "REVIVEMSG@11";

	void Awake()
	{
		//set click listeners 
		
		Button[] buttons = GetComponentsInChildren<Button>(true);
		
		// Passing true includes inactive buttons, so buttons inside panels that start hidden are
		// wired too.
		for(int i=0; i<buttons.Length; i++)
		{
			// Copied into a local so each listener keeps its own button; a lambda over buttons[i]
			// would read the shared loop variable after the loop ends.
			Button val = buttons[i];
			
			buttons[i].onClick.AddListener(()=>
			{
				OnClick(val);
			});
		}

        //set coins required
        GameObject reviveByCoins = GlobalHelper.FindChildGameObject(transform, "ReviveByCoins", true);

        if(reviveByCoins!=null)
        {
            GameObject coinsRequired = GlobalHelper.FindChildGameObject(reviveByCoins.transform, "CoinsRequired", true);

            // The label is set once, in Awake, from StoreManager's revive price.
            coinsRequired.GetComponent<Text>().text = SingleTon<StoreManager>.Instance.GetCoinsRequiredToRevive().ToString();
        }


        
		// Cached once here and used by OnEnable and UpdateReviveButton, which check grev and gr
		// before use.
		grev = GlobalHelper.FindChildGameObject(transform, "UseRevive", true);
		gr = GlobalHelper.FindChildGameObject(transform, "revcnt", true);
		revVideoBtn = GlobalHelper.FindChildGameObject(transform, "RevivieByVideo", true);
	}


	void OnEnable () 
	{
		// The revive count drives the label, whether Use Revive can be pressed, and whether the
		// buy panel appears.
		int cnt = SingleTon<StoreManager>.Instance.GetRevivesCount();

		if(gr)
		{
			gr.GetComponent<Text>().text = cnt.ToString();
		}

		if(grev)
		{
			grev.GetComponent<Button>().interactable = (cnt>0);
		}

		if(!buyRevivePanel)
		{
			buyRevivePanel = GlobalHelper.FindChildGameObject(transform, "ReviveBuyPanel", true);
		}

		if(buyRevivePanel)
		{
			SetBuyRevivePanel();
			// The cost labels are filled each time; the panel is shown only when the player has
			// zero revives.
			buyRevivePanel.SetActive(cnt == 0);
		}


        //disable the revive Option if enough coins are not present

        if(SingleTon<StoreManager>.Instance.HasEnoughCoins(SingleTon<StoreManager>.Instance.GetCoinsRequiredToRevive()))
        {
            // Coin revive is interactable exactly when the balance covers
            // GetCoinsRequiredToRevive.
            GameObject reviveByCoinsBtn = GlobalHelper.FindChildGameObject(transform, "ReviveByCoins", true);
            if (reviveByCoinsBtn != null)
            {
                reviveByCoinsBtn.GetComponent<Button>().interactable = true;
            }
        }
        else
        {
            GameObject reviveByCoinsBtn = GlobalHelper.FindChildGameObject(transform, "ReviveByCoins", true);
            if (reviveByCoinsBtn != null)
            {
                reviveByCoinsBtn.GetComponent<Button>().interactable = false;
            }
        }

        // Video revive needs both ads enabled in GameManager and a loaded video ad; otherwise the
        // button is disabled and its text greyed.
        if(!SingleTon<GameManager>.Instance.DisplayAds || !PluginManager.AdManager.Instance.IsVideoAdAvailable())
        {
            revVideoBtn.GetComponent<Button>().interactable = false;
            revVideoBtn.GetComponentInChildren<Text>().color = Color.gray;
        }
        else
        {
            revVideoBtn.GetComponent<Button>().interactable = true;
            revVideoBtn.GetComponentInChildren<Text>().color =  Color.white;
        }

		int isInitialMsgDone = PlayerPrefs.GetInt(prefsKeyMsg, 0);

		//display the initial message for 2.2.1
		if(isInitialMsgDone == 0)
		{
			// The flag is written before the notice is shown, so the notice appears on the first
			// enable only and stays hidden afterwards.
			PlayerPrefs.SetInt(prefsKeyMsg, 1);

			GameObject initialMsg = GlobalHelper.FindChildGameObject(transform, "InitialMsg", true);

			if(initialMsg!=null)
			{
				initialMsg.SetActive(true);
			}
		}
		else
		{
			GameObject initialMsg = GlobalHelper.FindChildGameObject(transform, "InitialMsg", true);
			
			if(initialMsg!=null)
			{
				initialMsg.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Each bundle checks the balance first, then deducts the price through a negative AddCoins and
	/// adds the revives: 500 coins buy 3, 1000 buy 5 and 1500 buy 10. A short balance opens the
	/// insufficient-coins popup instead.
	/// </summary>
	void OnClick(Button b)
	{
		switch(b.name)
		{
		case "ThreeReviveBuy":

			if(SingleTon<StoreManager>.Instance.HasEnoughCoins(500))
			{
				SingleTon<StoreManager>.Instance.AddCoins(-500, false);
				SingleTon<StoreManager>.Instance.AddRevives(3);
				UpdateReviveButton();	
			}
			else
			{
				DefaultUI.Instance.EnableInsufficentCoinsPopUp(true);
			}
			break;
		case "FiveReviveBuy":
			if(SingleTon<StoreManager>.Instance.HasEnoughCoins(1000))
			{
				SingleTon<StoreManager>.Instance.AddCoins(-1000, false);
				SingleTon<StoreManager>.Instance.AddRevives(5);
				UpdateReviveButton();	
			}
			else
			{
				DefaultUI.Instance.EnableInsufficentCoinsPopUp(true);
			}
			break;
		case "TenReviveBuy":
			
			if(SingleTon<StoreManager>.Instance.HasEnoughCoins(1500))
			{
				SingleTon<StoreManager>.Instance.AddCoins(-1500, false);
				SingleTon<StoreManager>.Instance.AddRevives(10);
				UpdateReviveButton();	
			}
			else
			{
				DefaultUI.Instance.EnableInsufficentCoinsPopUp(true);
			}
			break;
		}
	}

	/// <summary>
	/// Re-reads the revive count after a purchase and hides the buy panel, since the count is now
	/// above zero.
	/// </summary>
	void UpdateReviveButton()
	{
		int cnt = SingleTon<StoreManager>.Instance.GetRevivesCount();
		
		if(gr)
		{
			gr.GetComponent<Text>().text = cnt.ToString();
		}
		
		if(grev)
		{
			grev.GetComponent<Button>().interactable = (cnt>0);
		}
		
		if(buyRevivePanel)
		{
			buyRevivePanel.SetActive(false);
		}
	}

	void SetBuyRevivePanel()
	{
		Button[] buttons = buyRevivePanel.transform.GetComponentsInChildren<Button>(true);
		
		for(int i=0; i<buttons.Length; i++) 
		{
			Text costText = GlobalHelper.FindChildGameObject(buttons[i].transform, "Cost", true).GetComponent<Text>();
			
			// Prices are matched by a substring of the button name and must agree with the amounts
			// in OnClick; a button matching none keeps its existing Cost text.
			if(buttons[i].name.Contains("Three"))
			{
				costText.text = "COST : " + 500 + " coins";
			}
			else if(buttons[i].name.Contains("Five"))
			{
				costText.text = "COST : " + 1000 + " coins";
			}
			else if(buttons[i].name.Contains("Ten"))
			{
				costText.text = "COST : " + 1500 + " coins";
			}
		}
	}

	void OnDisable()
	{
	}
}

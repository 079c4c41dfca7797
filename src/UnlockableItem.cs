/*
 * Locks a menu item until the single pack entry it names, from the overs, stadium, tournament or
 * challenge-mode player packs, is unlocked. On enable it asks the matching pack for the unlock
 * state. While the item is locked, the script shows the lock image and coin price, renames the
 * GameObject to DisplayPopup, and sends a click on the item's Toggle or Button to a popup, adding
 * a Button if the item has neither. The popup either sells the item for in-game coins through
 * StoreManager, saving the unlock and turning this script off, or offers to open the store screen.
 */
using UnityEngine;
using System;
using Privador;
using UnityEngine.UI;
using Privador.UI;
using static Privador.ItemsUnlockManager;

public class UnlockableItem : MonoBehaviour 
{
	/// <summary>
	/// Exactly one of these four fields is expected to differ from NONE. GetLockState logs an error
	/// when none or several are set.
	/// </summary>
	public OversPack.OverPackEnum overItem;
	public StadiumPack.StadiumPackEnum stadiumItem;
	public TournamentsPack.TournamentsPackenum tournamentItem;
	public ChallengeModePlayersPack.ChallengeModePlayersPackenum challengeModeItem;
	/// <summary>
	/// When true, the popup offers a coin purchase at ingameCoinsCost. When false, it offers to
	/// open the store.
	/// </summary>
	public bool isIngameCoinsPurchase;
	/// <summary>
	/// The price stays at 1000 when SetItemInGameCoinsValue finds no matching case, which is always
	/// so for stadium and tournament items.
	/// </summary>
	private int ingameCoinsCost=1000;

	private Sprite coinsSprite=null;
	
	private GameObject lockImage;
	private GameObject ingameCoinsDisplayParent;
	private Text ingameCoinsTxt;
	private string originalName;
	private string dummyName="DisplayPopup";
	private Button btnComponent;
	private Toggle toggleComponent;
	/// <summary>
	/// This is set only on the first OnEnable of a locked toggle, and every OnEnable resets it to
	/// null before that point.
	/// </summary>
	private ToggleGroup backUp_toggleGroup;
	//Flags
	private bool isButtonListnerAdded=false;
	private bool isToggleListnerAdded=false;
	private bool isAddedButton=false;
	private bool isItemUnlocked=false;
	/// <summary>
	/// AssignReferences and the toggle listener run only while this flag is true, which is during
	/// the first OnEnable.
	/// </summary>
	private bool isFirstTime_OnEnable = true;

	void Start()
    {
		// Element 2 is read whenever the array is non-empty, so the array needs at least three
		// entries. When the array is empty, purchase popups are shown without an icon.
		if (coinsSprite == null && ResourceItems.Instance.Srilanka_CoinsSprite.Length!=0)
			coinsSprite = ResourceItems.Instance.Srilanka_CoinsSprite[2];
    }

	void AssignReferences()
	{
		//Ingame coins display reference
		ingameCoinsDisplayParent = GlobalHelper.FindChildGameObject (transform, "IngameCoinsDisplay", true);
		// Any object that is not found leaves its field null, and the later uses of these fields
		// check for null.
		if (ingameCoinsDisplayParent != null)
		{
			GameObject valueObj = GlobalHelper.FindChildGameObject (ingameCoinsDisplayParent.transform, "Value", true);
			ingameCoinsTxt = valueObj != null ? valueObj.GetComponent<Text>() : null;
		}

		//Button reference
		if (btnComponent == null)
			btnComponent = gameObject.GetComponent<Button>();

		//Toggle reference
		if (toggleComponent == null)
			toggleComponent = gameObject.GetComponent<Toggle>();

		//Lock image reference : this gameobject should always be located at the root of the object from where I want to lock it. Should not be inside any childs
		lockImage = GlobalHelper.FindChildGameObject(transform, "LockImage", true);
		if (lockImage == null) 
		{
			Debug.Log ("Lock image on this item is not found");
		}
	}

	void OnEnable()
	{
		if (isFirstTime_OnEnable) {
			AssignReferences ();
		}

		//Reseting Flags
		isButtonListnerAdded=isToggleListnerAdded=false;
		isAddedButton=false;

		//Reseting toggle group backup
		backUp_toggleGroup = null;

		// The value is the pack's ItemUnlockedStatus, so true means the item is unlocked.
		isItemUnlocked = GetLockState ();
		if (isIngameCoinsPurchase && !isItemUnlocked)
			SetItemInGameCoinsValue ();

		//ON/OFF ingame coins display
		if (ingameCoinsDisplayParent != null)
			ingameCoinsDisplayParent.SetActive (!isItemUnlocked);

		//Set ingame coins text
		if (ingameCoinsTxt != null)
			ingameCoinsTxt.text = ingameCoinsCost.ToString ();

		//ON/Off lock image
		if (lockImage != null)
			lockImage.SetActive (!isItemUnlocked);

		//item is unlocked
		if (isItemUnlocked)
		{
			// An unlocked item needs no interception, so the script turns itself off.
			this.enabled = false;
		}
		//item is locked
		else 
		{
			if (toggleComponent != null) 
			{
				// The toggle listener is added only on the first enable. It therefore stays
				// attached across disable and enable cycles, and OnDisable never removes it.
				if (isFirstTime_OnEnable) 
				{
					//To remove the OnEnable cal from toggle group when the value change is to be done. so we have to take a dummy reference
					if (toggleComponent.group != null) 
					{
						backUp_toggleGroup = toggleComponent.group;
						// Detaching the group also stops a click on this toggle from switching off
						// the group's other toggles.
						toggleComponent.group = null;
					}
					Toggle t = toggleComponent;
					// The lambda passes the toggle along so that OnValueChange can check its name
					// and switch it back off.
					toggleComponent.onValueChanged.AddListener (val => OnValueChange (t, val));
					
					isToggleListnerAdded = true;
				}
			}
			else if (btnComponent != null) 
			{
				Button b = btnComponent;
				btnComponent.onClick.AddListener (OnClick);
				isButtonListnerAdded = true;
			}
			else if (btnComponent == null) 
			{
				// This branch runs only when the item has neither a Toggle nor a Button.
				// isAddedButton lets OnDisable destroy the Button added here.
				btnComponent = gameObject.AddComponent <Button>();
				isAddedButton = true;
				Button t = btnComponent;
				btnComponent.onClick.AddListener (OnClick);
				
				isButtonListnerAdded = true;
			}

			// The original name is stored only if nothing is saved yet, so a repeated rename never
			// records DisplayPopup as the original. OnDisable clears the saved name again.
			if(String.IsNullOrEmpty(originalName))
				originalName=gameObject.name;

			// The name checks in OnValueChange look for this rename.
			gameObject.name=dummyName;
		}

		isFirstTime_OnEnable = false;

	}

	void OnDisable()
	{
		if(!String.IsNullOrEmpty(originalName))
		{
			gameObject.name=originalName;
			originalName=null;
		}

		// Only the parameterless OnClick added by OnEnable is removed, so listeners added by other
		// code remain.
		if(isButtonListnerAdded)
		{
			Button b=btnComponent;
			btnComponent.onClick.RemoveListener(OnClick);
		}

		if(isAddedButton)
		{
			// Only a Button that this script added is destroyed; a Button that was already on the
			// object stays.
			Destroy (btnComponent);
		}
	}

	void OnClick()
	{
		ShowPopUp ();
	}

	void OnClick(Button b)
	{
		Debug.Log ("Persistent count : " + b.onClick.GetPersistentEventCount ());

		if(dummyName.Contains(b.name))
		{
			ShowPopUp ();
		}
	}

	void OnValueChange(Toggle t, bool val)
	{
		// The method reacts only when the toggle turns on while it still carries the dummy name.
		// Setting isOn to false fires this listener again with val false, and that call does
		// nothing.
		if (dummyName.Contains (t.name) && val) 
		{
			ShowPopUp ();
			t.isOn =false;
		}
	}

	private bool GetLockState()
	{
		// Each non-NONE field adds one to the counter and overwrites lockState with its pack's
		// status. With overs and stadium both set, the stadium status is returned. With no field
		// set, false is returned and the item is treated as locked.
		bool lockState=false;

		int assignedItemsCounter = 0;
		
		if(overItem!=OversPack.OverPackEnum.NONE)
		{
			assignedItemsCounter ++;
			lockState=OversPack.Instance.ItemUnlockedStatus((int)overItem);
		}

		if(stadiumItem!=StadiumPack.StadiumPackEnum.NONE)
		{
			assignedItemsCounter ++;
			lockState=StadiumPack.Instance.ItemUnlockedStatus((int)stadiumItem);
		}

		if(tournamentItem!=TournamentsPack.TournamentsPackenum.NONE)
		{
			assignedItemsCounter ++;
			lockState=TournamentsPack.Instance.ItemUnlockedStatus((int)tournamentItem);
		}

		if(challengeModeItem!=ChallengeModePlayersPack.ChallengeModePlayersPackenum.NONE)
		{
			assignedItemsCounter ++;
			lockState=ChallengeModePlayersPack.Instance.ItemUnlockedStatus((int)challengeModeItem);
		}

		if (assignedItemsCounter == 0)
			Debug.LogError ("Item Not found !!");
		else if(assignedItemsCounter>1)
			Debug.LogError("More than one item assigned on this object script!! Assign only one item on, "+gameObject.name);

		return lockState;
	}

	void SetItemInGameCoinsValue()
	{
		#region overs coins
		// Only overs and challenge-mode items get a price, and because of the else-if an overs
		// item takes precedence. For example, FiveOvers sets 1350. An enum value with no case
		// leaves ingameCoinsCost unchanged.
		if(overItem!=OversPack.OverPackEnum.NONE)
		{
			switch(overItem)
			{
			case OversPack.OverPackEnum.TwoOvers:
				ingameCoinsCost=1000;
				break;
			case OversPack.OverPackEnum.ThreeOvers:
				ingameCoinsCost=1200;
				break;
			case OversPack.OverPackEnum.FiveOvers:
				ingameCoinsCost=1350;
				break;
			case OversPack.OverPackEnum.TenOvers:
				ingameCoinsCost=1500;
				break;
			case OversPack.OverPackEnum.TwentyOvers:
				ingameCoinsCost=2500;
				break;
			case OversPack.OverPackEnum.ThirtyOvers:
				ingameCoinsCost=3500;
				break;
			case OversPack.OverPackEnum.FiftyOvers:
				ingameCoinsCost=5000;
				break;
			}
		}
		#endregion
		//Note : No overs coins needed for stadium and tournament items. Because it can bought from real coins

		//Challenge modes in game items
		#region challenge mode items coins
		else if(challengeModeItem!=ChallengeModePlayersPack.ChallengeModePlayersPackenum.NONE)
		{
			switch(challengeModeItem)
			{
			case ChallengeModePlayersPack.ChallengeModePlayersPackenum.DanushkaGunathilaka:
				ingameCoinsCost=1000;
				break;
			case ChallengeModePlayersPack.ChallengeModePlayersPackenum.DineshChandimal:
				ingameCoinsCost=2000;
				break;
			case ChallengeModePlayersPack.ChallengeModePlayersPackenum.DushmanthaChameera:
				ingameCoinsCost=1000;
				break;
			case ChallengeModePlayersPack.ChallengeModePlayersPackenum.KumarSangakkara:
				ingameCoinsCost=2500;
				break;
			case ChallengeModePlayersPack.ChallengeModePlayersPackenum.KusalMendis:
				ingameCoinsCost=1000;
				break;
			case ChallengeModePlayersPack.ChallengeModePlayersPackenum.RanganaHerath:
				ingameCoinsCost=1000;
				break;
			case ChallengeModePlayersPack.ChallengeModePlayersPackenum.ThisaraPerera:
				ingameCoinsCost=1500;
				break;
			}
		}
		#endregion
	}

	private void ShowPopUp()
	{
		//Show Ingame coins purchase
		if (isIngameCoinsPurchase) 
		{
			//Show overs pop up
			string msgText="Item Cost : "+ingameCoinsCost+" coins";

			if(coinsSprite!=null)
				UIPopUpManager.Instance.ShowPopup ("CONFIRM BUY",coinsSprite,msgText,IngameCoinsPurchase_Yes,IngameCoinsPurchase_No);
			else
				UIPopUpManager.Instance.ShowPopup ("CONFIRM BUY",msgText,IngameCoinsPurchase_Yes,IngameCoinsPurchase_No);
		} 
		else 
		{
			UIPopUpManager.Instance.ShowPopup("TAKE ME TO STORE NOW ?", StoreYes, StoreNo);
		}
	}

	void IngameCoinsPurchase_Yes()
	{
		if (StoreManager.Instance.HasEnoughCoins (ingameCoinsCost)) 
		{
			// The cost is deducted as a negative AddCoins amount before the unlock is saved.
			StoreManager.Instance.AddCoins(-ingameCoinsCost, false);

			if(overItem!=OversPack.OverPackEnum.NONE)
				OversPack.Instance.SaveUnlockedItem((int)overItem, true);

			if(stadiumItem!=StadiumPack.StadiumPackEnum.NONE)
				StadiumPack.Instance.SaveUnlockedItem ((int)stadiumItem, true);

			if(tournamentItem!=TournamentsPack.TournamentsPackenum.NONE)
				TournamentsPack.Instance.SaveUnlockedItem ((int)tournamentItem, true);

			if(challengeModeItem!=ChallengeModePlayersPack.ChallengeModePlayersPackenum.NONE)
				ChallengeModePlayersPack.Instance.SaveUnlockedItem((int)challengeModeItem, true);

			//To remove the OnEnable code setup if the item is unlocked
			isItemUnlocked=GetLockState ();

			//OFF this script
			this.enabled=false;

			//ON/OFF lock image
			if(lockImage!=null)
				lockImage.SetActive (!isItemUnlocked);

			//OFF coins display
			if(ingameCoinsDisplayParent!=null)
				ingameCoinsDisplayParent.SetActive (!isItemUnlocked);
		} 
		else 
		{
			// Choosing yes here leads to CoinsBuyYes, which opens the store on its coins section.
			UIPopUpManager.Instance.ShowPopup("INSUFFICIENT COINS! \n DO YOU WANT TO BUY MORE COINS?", CoinsBuyYes,CoinsBuyNo);
		}
	}

	void IngameCoinsPurchase_No()
	{

	}

	void StoreYes()
	{
		Debug.Log ("Take me to store");

		// When both stadium and tournament are set, the tournament value, assigned last, wins.
		// Overs and challenge-mode items leave whatever value whatToShowOnStoreScreen already
		// held.
		if(stadiumItem!=StadiumPack.StadiumPackEnum.NONE)
		{
			GameManager.Instance.whatToShowOnStoreScreen = "Stadiums";
		}
		
		if(tournamentItem!=TournamentsPack.TournamentsPackenum.NONE)
		{
			GameManager.Instance.whatToShowOnStoreScreen = "Tournaments";
		}

		UIScreenManager.Instance.GoToScreen (UIEnums.UIScreenID.StoreSrilanka, true);
	}

	void StoreNo()
	{

	}

	void CoinsBuyYes()
	{
		// This directs the store screen opened next to its coins section.
		GameManager.Instance.whatToShowOnStoreScreen = "Coins";

		UIScreenManager.Instance.GoToScreen (UIEnums.UIScreenID.StoreSrilanka, true);
	}

	void CoinsBuyNo()
	{

	}
}

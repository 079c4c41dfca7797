/*
 * Builds the rewards screen. Each time it is enabled, it asks RewardSystem to refresh, shows the
 * Facebook buttons that match the login state and rebuilds one row per reward by cloning a hidden
 * template. Each row shows the reward's current subtask: its description, target, coin and XP
 * payout, and progress read from PlayerStats totals. A row's status picks one of three views:
 * progress, a claim button, or a completed marker. A claim click reads the reward ID stored in the
 * row's ID text and passes it to RewardSystem.ClaimBtnCallback, and UpdateItemsAfterClaim rebuilds
 * every row.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;
using Privador.UI;

public class RewardsUI : UIScreen {
	#region Member Variables
	
	/// <summary>
	/// Found by the name ItemTemplate under this screen on the first enable and then kept inactive;
	/// every reward row is a clone of it.
	/// </summary>
	GameObject			listItemPrefab;
	/// <summary>
	/// Container that each new row is parented to, found by the name ItemsParent.
	/// </summary>
	Transform			itemsParent;

	#endregion

	#region Monobehaviour Functions
	public override void Awake()
	{
		base.Awake();
	}

	void OnEnable()
	{
		// Both lookups run only while the fields are still null, so later enables reuse the cached
		// objects.
		if(listItemPrefab == null)
		{
			listItemPrefab = GlobalHelper.FindChildGameObject(transform, "ItemTemplate", true);
			// Deactivated so the template never shows. Clones made from an inactive object also
			// start inactive, until they are activated below.
			listItemPrefab.SetActive(false);
		}

		if(itemsParent == null)
		{
			itemsParent = GlobalHelper.FindChildGameObject(transform, "ItemsParent", true).transform;
		}

		//call refresh on the reward system to refresh the rewards list

		SingleTon<RewardSystem>.Instance.RefreshContents();

		// The rewards refresh runs before this, so InitRewardsList builds its rows from refreshed
		// contents.
		EnableFBButtons();
		InitRewardsList ();

		// Reassigned on every enable; Escape returns to the main menu.
		onEscape = () => 
		{
			UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu, true);
		};
	}

	/// <summary>
	/// Destroys old rows and builds a fresh row for each entry of GetRewardsList, in list order.
	/// </summary>
	void InitRewardsList()
	{
		// With no RewardSystem, or one not yet initialized, it returns and leaves any existing
		// rows in place.
		if(!SingleTon<RewardSystem>.Instance || !SingleTon<RewardSystem>.Instance.IsInitialized)
		{
			return;
		}

		// The user details are loaded before any row is built, ahead of GetCurrentCount reading
		// the PlayerStats totals.
		if(SingleTon<PlayerStats>.Instance != null)
			SingleTon<PlayerStats>.Instance.LoadUserDetails();

		//first clean up all the items except the template
		if(itemsParent.transform.childCount > 1)
		{
			// Starts at index 1 so the first child survives. Destroy takes effect only at the end
			// of the frame, so childCount stays the same during the loop and every index is
			// visited.
			for(int i=1; i<itemsParent.transform.childCount; i++)
			{
				Destroy(itemsParent.transform.GetChild(i).gameObject);
			}
		}

		for(int i=0; i<SingleTon<RewardSystem>.Instance.GetRewardsList.Count; i++)
		{
			//create a new list item
			GameObject instance = Instantiate(listItemPrefab) as GameObject;

			//disable all the childs
			for(int j = 0; j<instance.transform.childCount; j++)
			{
				// Every child of the clone is hidden first; only the pieces the row needs are
				// shown again below.
				instance.transform.GetChild(j).gameObject.SetActive(false);
			}

			GlobalHelper.FindChildGameObject(instance.transform, "Title", true).SetActive(true);
			GlobalHelper.FindChildGameObject(instance.transform, "SubTaskDesc", true).SetActive(true);
			GlobalHelper.FindChildGameObject(instance.transform, "RewardsTxt", true).SetActive(true);
			GlobalHelper.FindChildGameObject(instance.transform, "Reward", true).SetActive(true);
			GlobalHelper.FindChildGameObject(instance.transform, "RewardImg", true).SetActive(true);
			GlobalHelper.FindChildGameObject(instance.transform, "StatusBar", true).SetActive(true);

			//fill the info

			//setting rewardID on the ID text, read back when ClaimBtn is clicked
			GlobalHelper.FindChildGameObject(instance.transform, "ID", true).GetComponent<Text>().text = SingleTon<RewardSystem>.Instance.GetRewardsList[i].rewardID.ToString();
			
			//Title
			GlobalHelper.FindChildGameObject(instance.transform, "Title", true).GetComponent<Text>().text = SingleTon<RewardSystem>.Instance.GetRewardsList[i].title;

			// Only the current subtask supplies the description, target, coin reward and XP shown
			// in this row.
			int currentSubTaskIndex = SingleTon<RewardSystem>.Instance.GetRewardsList[i].currentSubTaskIndex;
			
			//desc
			GlobalHelper.FindChildGameObject(instance.transform, "SubTaskDesc", true).GetComponent<Text>().text = SingleTon<RewardSystem>.Instance.GetRewardsList[i].subTasks[currentSubTaskIndex].TargetDesc;
			
			//targetcount
			GlobalHelper.FindChildGameObject(instance.transform, "Target", true).GetComponent<Text>().text = " / " + SingleTon<RewardSystem>.Instance.GetRewardsList[i].subTasks[currentSubTaskIndex].Target.ToString();
			
			//reward
			GlobalHelper.FindChildGameObject(instance.transform, "Reward", true).GetComponent<Text>().text = SingleTon<RewardSystem>.Instance.GetRewardsList[i].subTasks[currentSubTaskIndex].Reward_OnComplete.ToString();
			GlobalHelper.FindChildGameObject(instance.transform, "XP", true).GetComponent<Text>().text = SingleTon<RewardSystem>.Instance.GetRewardsList[i].subTasks[currentSubTaskIndex].XP_OnComplete.ToString();

			// Progress is the lifetime total for the reward's type. For example, 30 runs toward a
			// target of 50 shows "30", " / 50", a bar value of 0.6 and "30/50".
			int currentCount = GetCurrentCount(SingleTon<RewardSystem>.Instance.GetRewardsList[i].rewardType);
			
			//current count
			GlobalHelper.FindChildGameObject(instance.transform, "CurrentCount", true).GetComponent<Text>().text = currentCount.ToString();
			
			//status bar
			GlobalHelper.FindChildGameObject(instance.transform, "StatusBar", true).GetComponent<Slider>().value = ((float)currentCount / (float)SingleTon<RewardSystem>.Instance.GetRewardsList[i].subTasks[currentSubTaskIndex].Target);
			
			//text on the statusbar
			GlobalHelper.FindChildGameObject(instance.transform, "TaskStatus", true).GetComponent<Text>().text = currentCount + "/" + SingleTon<RewardSystem>.Instance.GetRewardsList[i].subTasks[currentSubTaskIndex].Target;

			//set the name of the gameobject
			instance.name = "Item_" + i;
			
			// The row is activated, then parented. Passing false to SetParent keeps the clone's
			// local layout values instead of preserving its world position.
			instance.SetActive(true);
			
			instance.transform.SetParent(itemsParent, false);
			
			//What should we render based on the status
			
			//completed
			if(SingleTon<RewardSystem>.Instance.GetRewardsList[i].subTasks[currentSubTaskIndex].status_Completion == RewardSystem.RewardCompletionStatus.RewardCollected)
			{
				//we have gone through all the subtasks
				if(currentSubTaskIndex + 1 == SingleTon<RewardSystem>.Instance.GetRewardsList[i].subTasks.Count) 
				{
					// Reached only when the current subtask's reward is collected and it is the
					// last subtask (for example index 2 of 3 subtasks). Progress and reward are
					// hidden and Completed is shown. A collected subtask with more after it keeps
					// its progress view.
					GlobalHelper.FindChildGameObject(instance.transform, "StatusBar", true).SetActive(false);
					GlobalHelper.FindChildGameObject(instance.transform, "RewardsTxt", true).SetActive(false);
					GlobalHelper.FindChildGameObject(instance.transform, "Reward", true).SetActive(false);
					GlobalHelper.FindChildGameObject(instance.transform, "RewardImg", true).SetActive(false);
					GlobalHelper.FindChildGameObject(instance.transform, "Completed", true).SetActive(true);
				}
			}
			//claim button
			else if(SingleTon<RewardSystem>.Instance.GetRewardsList[i].subTasks[currentSubTaskIndex].status_Completion == RewardSystem.RewardCompletionStatus.CompletedAndUnclaimed)
			{
				// CompletedAndUnclaimed: the progress pieces are hidden and the claim button is
				// shown in their place.
				GlobalHelper.FindChildGameObject(instance.transform, "CurrentCount", true).SetActive(false);
				GlobalHelper.FindChildGameObject(instance.transform, "Target", true).SetActive(false);
				GlobalHelper.FindChildGameObject(instance.transform, "StatusBar", true).SetActive(false);
				GlobalHelper.FindChildGameObject(instance.transform, "ClaimBtn", true).SetActive(true);

				// The local claimBtn is captured so the listener passes this row's own button to
				// OnClick, which finds the row's ID text through the button's parent.
				Button claimBtn = GlobalHelper.FindChildGameObject(instance.transform, "ClaimBtn", true).GetComponent<Button>();
				
				GlobalHelper.FindChildGameObject(instance.transform, "ClaimBtn", true).GetComponent<Button>().onClick.AddListener(()=>
				{
					OnClick(claimBtn);
				});
			}
			else
			{
				// Any other status keeps the claim button hidden.
				GlobalHelper.FindChildGameObject(instance.transform, "ClaimBtn", true).SetActive(false);
			}
		}
	}

	/// <summary>
	/// Maps a reward type to the matching PlayerStats total; any type not listed gives 0.
	/// </summary>
	int GetCurrentCount(GameConsts.Enums.RewardType type)
	{
		int val = 0;
		
		switch(type)
		{
			case GameConsts.Enums.RewardType.WinsCount:
			val = PlayerStats.TotalNoOfWins;
			break;
			
			case GameConsts.Enums.RewardType.RunsScored:
			val = PlayerStats.TotalNoOfRuns;
			break;
			
			case GameConsts.Enums.RewardType.WicketsTaken:
			val = PlayerStats.TotalNoOfWickets;
			break;
			
			case GameConsts.Enums.RewardType.FoursCount:
			val = PlayerStats.TotalNoOfFours;
			break;
			
			case GameConsts.Enums.RewardType.SixesCount:
			val = PlayerStats.TotalNoOfSixes;
			break;
		}

		return val;
	}

	void UpdateStats(int index)
	{

	}

	public override void Update()
	{
		base.Update();
	}

	/// <summary>
	/// Rebuilds the whole list, so the claimed row's new status and subtask take effect.
	/// </summary>
	public void UpdateItemsAfterClaim()
	{
		//refresh the items after claiming

		InitRewardsList();
	}

	/// <summary>
	/// Runs the base handling first, then acts by the clicked button's GameObject name; other names
	/// do nothing here.
	/// </summary>
	public override void OnClick(Button button)
	{
		base.OnClick(button);
		
		switch(button.name)
		{
			case "ClaimBtn":
				// The ID text is a sibling of the claim button. Convert.ToInt32 throws if that
				// text is not a whole number.
				int rewardID = Convert.ToInt32(GlobalHelper.FindChildGameObject(button.transform.parent, "ID", true).GetComponent<Text>().text);
				SingleTon<RewardSystem>.Instance.ClaimBtnCallback(rewardID);
				break;
			case "FBLogin":
				// Starts the Facebook login with no completion callback.
				MeldeLia.PrivadorFb.GetInstance().CallFBLogin(null);
				break;
			case "FBShare":
				// Runs the share as a coroutine on this screen, linking to the store page built
				// from Application.identifier.
				StartCoroutine(MeldeLia.PrivadorFb.GetInstance().FBShare("https://play.google.com/store/apps/details?id=" + Application.identifier,string.Empty,"Cricket Fever","https://static.example/AppIcon/app_icon.png"));
				break;
			case "FBInvite":
				// Runs the invite as a coroutine; its result comes back through OnInviteFreind.
				StartCoroutine(MeldeLia.PrivadorFb.GetInstance().FBInvite(OnInviteFreind));
				break;
		}
	}

	void OnDisable()
	{
		// Clears the invite callback when the screen is disabled.
		MeldeLia.PrivadorFb.GetInstance().ResetInviteCallBack();
	}

	void OnInviteFreind(bool success)
	{
		if (success) {
		}
	}

	/// <summary>
	/// Logged in: Share and Invite are shown and Login is hidden. Logged out: only Login is shown.
	/// </summary>
	public void EnableFBButtons()
	{
		bool state = false; 

		if(MeldeLia.PrivadorFb.GetInstance().IsLoggedIn())
		{
			state = true;
		}
		
		GlobalHelper.FindChildGameObject(transform,"FBLogin",true).SetActive(!state);
		GlobalHelper.FindChildGameObject(transform,"FBShare",true).SetActive(state);
		GlobalHelper.FindChildGameObject(transform,"FBInvite",true).SetActive(state);
	}
	#endregion
}

/*
 * Builds a daily-rewards calendar screen from the DailyRewardManager singleton and lets the player
 * claim today's reward. Start caches the day grid and the description panel, hides the reward
 * details and disables Claim, then InitItems styles each of the first 28 day slots as past, today
 * or upcoming. InitItems also wires a button onto today's slot. Tapping that slot reveals its
 * reward and fills the description panel, which is the only path shown that makes Claim
 * interactable. Claim hands the reward to the manager and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Privador.UI;
using System;
using System.Collections.Generic;
public class DailyRewardsUI : UIScreen
{
	public GameObject itemTemplate;
    public GameObject summaryItemTemplate;   
    /// <summary>
    /// Sprite table indexed by position: 0, 1 and 2 are the past, today and upcoming slot
    /// backgrounds, and 3 to 6 are the reward-type icons returned by GetRewardTypeImageIndex.
    /// </summary>
    public Sprite[] itemsImages;

    GameObject parentOfItems, rewardDescPanel;
    /// <summary>
    /// Number of day slots styled by InitItems; DailyObjectsPanel needs at least this many
    /// children, in day order, or GetChild fails.
    /// </summary>
    int maxItems = 28;

    public override void Awake()
    {
        base.Awake();
    }

    void Start ()
	{
        // Both lookups must run before InitItems and the click handlers, which read these fields.
        parentOfItems = GlobalHelper.FindChildGameObject(transform, "DailyObjectsPanel");
        rewardDescPanel = GlobalHelper.FindChildGameObject(transform, "RewardDescPanel");

        Button claimBtn = GlobalHelper.FindChildGameObject(rewardDescPanel.transform, "Claim").GetComponent<Button>();
        // Claim stays disabled until today's slot is tapped and AssignRewardDescriptionData
        // enables it.
        claimBtn.interactable = false;

        GlobalHelper.FindChildGameObject(rewardDescPanel.transform, "RewardImage").SetActive(false);
        GlobalHelper.FindChildGameObject(rewardDescPanel.transform, "RewardDesc").SetActive(false);

        Debug.Log(SingleTon<DailyRewardManager>.Instance.GetTodayReward.day + "\n" 
            + SingleTon<DailyRewardManager>.Instance.GetTodayReward.rewardType + ", " + SingleTon<DailyRewardManager>.Instance.GetTodayReward.rewardItem + "\n"
            + SingleTon<DailyRewardManager>.Instance.GetTodayReward.rewardDisplayName  + ", \n" + SingleTon<DailyRewardManager>.Instance.GetTodayReward.rewardDesc);

        InitItems();
	}

    private void OnDisable()
    {
        // Tells the manager the rewards screen has been displayed as soon as this object is
        // disabled.
        SingleTon<DailyRewardManager>.Instance.IsRewardsScreenDisplayed = true;
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "Reload":
                // Re-initialises the manager and claims before reloading the test scene, so the
                // screen is rebuilt from the updated state.
                SingleTon<DailyRewardManager>.Instance.Init();
                SingleTon<DailyRewardManager>.Instance.ClaimDailyReward();
                SceneManager.LoadScene("DailyRewardsTest");
                break;

            case "Claim":
                SingleTon<DailyRewardManager>.Instance.ClaimDailyReward();
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu);
                break;
         
            case "CurrentDay":
                // Disabled after the first tap so the reveal runs only once; InitItems already set
                // the slot's RewardImg sprite, which is only made visible here, and the background
                // switches to the past-day look.
                button.interactable = false;
                GameObject go = button.gameObject;
                GlobalHelper.FindChildGameObject(go.transform, "RewardImg").SetActive(true);
                go.GetComponent<Image>().sprite = itemsImages[0];
                AssignRewardDescriptionData();
                break;
        }
    }

    void AssignSummaryData()
    {
        // Adds one row per summary key, naming the row after the key and showing the value after a
        // colon.
        Dictionary<string, string> dictItems = SingleTon<DailyRewardManager>.Instance.GetCurrentCycleSummary;
        GameObject parent = GlobalHelper.FindChildGameObject(transform, "SummaryItems");
        foreach (var key in dictItems.Keys)
        {
            GameObject go = GameObject.Instantiate(summaryItemTemplate, parent.transform);
            go.name = key;

            GlobalHelper.FindChildGameObject(go.transform, "TypeName").GetComponent<Text>().text = key;
            GlobalHelper.FindChildGameObject(go.transform, "TypeValue").GetComponent<Text>().text = ": " + dictItems[key];
        }
    }

    void InitItems ()
    {
        int currentIndex = SingleTon<DailyRewardManager>.Instance.GetTodayReward.day;
        // plus 1 cause we passed index starting at 0, while day starts at 1
        int megaRewardsIndex = 0;
        // For day 3: slots 0 and 1 take past rewards, slot 2 is today, and slots 3 onward are
        // upcoming, with slot 3 reading upcoming type index 0.
        for (int i = 0; i < maxItems; i++)
        {
            GameObject child = parentOfItems.transform.GetChild(i).gameObject;
            int imageIndex = -1;
            if (i < currentIndex - 1)
            {
                // Past slots read types by slot index, so GetPreviousDaysRewardTypes needs at
                // least currentIndex - 1 entries, starting at day 1.
                imageIndex = GetRewardTypeImageIndex(SingleTon<DailyRewardManager>.Instance.GetPreviousDaysRewardTypes[i]);
                GlobalHelper.FindChildGameObject(child.transform, "RewardImg").GetComponent<Image>().sprite = itemsImages[imageIndex];
                GlobalHelper.FindChildGameObject(child.transform, "RewardImg").SetActive(true);
                GlobalHelper.FindChildGameObject(child.transform, "MegaRewardImg").SetActive(false);
                child.GetComponent<Image>().sprite = itemsImages[0];
            }
            else if (i == currentIndex - 1)
            {
                imageIndex = GetRewardTypeImageIndex(SingleTon<DailyRewardManager>.Instance.GetTodayReward.rewardType);
                GlobalHelper.FindChildGameObject(child.transform, "RewardImg").GetComponent<Image>().sprite = itemsImages[imageIndex];
                // Today's icon is assigned but kept hidden until the slot is tapped.
                GlobalHelper.FindChildGameObject(child.transform, "RewardImg").SetActive(false);
                GlobalHelper.FindChildGameObject(child.transform, "MegaRewardImg").SetActive(false);
                child.GetComponent<Image>().sprite = itemsImages[1];                 
                // The rename routes the added button's clicks to the CurrentDay case in OnClick's
                // switch.
                child.name = "CurrentDay";
                Button btn = child.AddComponent<Button>();
                btn.transition = Selectable.Transition.None;
                btn.onClick.AddListener(() =>
                {
                    this.OnClick(btn);
                });
            }
            else
            {                                
                // Upcoming slots hide their reward icon and only show the mega marker when that
                // day's type is in MegaRewards.
                GlobalHelper.FindChildGameObject(child.transform, "RewardImg").SetActive(false);
                child.GetComponent<Image>().sprite = itemsImages[2];
                if (SingleTon<DailyRewardManager>.Instance.MegaRewards.Contains(SingleTon<DailyRewardManager>.Instance.GetUpcomingDaysRewardTypes[megaRewardsIndex]))
                {
                    GlobalHelper.FindChildGameObject(child.transform, "MegaRewardImg").SetActive(true);
                }
                else
                {
                    GlobalHelper.FindChildGameObject(child.transform, "MegaRewardImg").SetActive(false);
                }
                megaRewardsIndex++;
            }
            
            GlobalHelper.FindChildGameObject(child.transform, "Day").GetComponent<Text>().text = "DAY " + (i + 1).ToString(); 
        }
    }
    void AssignRewardDescriptionData()
    {
        int imageIndex = GetRewardTypeImageIndex(SingleTon<DailyRewardManager>.Instance.GetTodayReward.rewardType);
        GlobalHelper.FindChildGameObject(rewardDescPanel.transform, "RewardImage").GetComponent<Image>().sprite = itemsImages[imageIndex];
        GlobalHelper.FindChildGameObject(rewardDescPanel.transform, "RewardImage").SetActive(true);

        GlobalHelper.FindChildGameObject(rewardDescPanel.transform, "RewardDesc").GetComponent<Text>().text = SingleTon<DailyRewardManager>.Instance.GetTodayReward.rewardDesc;
        GlobalHelper.FindChildGameObject(rewardDescPanel.transform, "RewardDesc").SetActive(true);
       
        Button claimBtn = GlobalHelper.FindChildGameObject(rewardDescPanel.transform, "Claim").GetComponent<Button>();
        claimBtn.interactable = true;
    }

    /// <summary>
    /// Maps a reward type to its icon position in itemsImages. Null and unrecognised types both
    /// return -1, and unrecognised ones also log the type.
    /// </summary>
    int GetRewardTypeImageIndex(DailyRewardManager.DailyRewardType rewardType)
    {
        int theIndex = -1;
        switch (rewardType)
        {
            case DailyRewardManager.DailyRewardType.Null:
                break;
            case DailyRewardManager.DailyRewardType.Coins:
                theIndex = 3;
                break;
            case DailyRewardManager.DailyRewardType.OverPack:
                theIndex = 4;
                break;
            case DailyRewardManager.DailyRewardType.Player:
                theIndex = 5;
                break;
            case DailyRewardManager.DailyRewardType.Stadium:
                theIndex = 6;
                break;
            default:
                Debug.Log("Unknow reward type passed, type : " + rewardType);
                break;            
        }
        return theIndex;
    }
}

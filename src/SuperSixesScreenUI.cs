/*
 * Pre-match screen for super sixes mode that also works as a bat store. On wake it loads store
 * data, then after a delay fills a circular scroll with one prefab per bat entry and binds each
 * button to a bat's store data. When the scroll's selection changes, Update refreshes the buy,
 * equip and watch-video buttons for that bat and records it as currentStoreItem. The buy, confirm,
 * equip and ad-reward handlers all act on that item. storeWindows holds the store view and its
 * pop-ups, which are shown one at a time by index.
 */
using PluginManager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;
using Privador.GameConsts.Enums;
using Privador.UI;
using Privador.UI.UIEnums;
using Random = UnityEngine.Random;

public class SuperSixesScreenUI : UIScreen
{
    public Text batName;
    public Image batImage;
    public GameObject storePrefab;
    /// <summary>
    /// Indexed by WindowsController: 0 is the store view, 1 opens when the selected bat is
    /// affordable, 2 after confirming a purchase, and 3 when coins are short.
    /// </summary>
    public GameObject[] storeWindows;

    private Text recommendedBatText;
    private Text levelText;

   
   
    GameObject loadingGameObject;
    GameObject _ResourceItem;
    Sprite[] sprites;
    GameObject batStoreObject;
    /// <summary>
    /// Running button position while binding bats in UpdateBatItems; it counts only bat entries, so
    /// a store index and its button position can differ.
    /// </summary>
    int batno;
    GameObject buyBtn;
    GameObject equipBtn;
    GameObject watchRVBtn;

    CircularScroll circularScrollCheck;

  /// <summary>
  /// The bat last shown by ShowBatItemInfo; buying, confirming, equipping and the ad reward all
  /// apply to this item.
  /// </summary>
  StoreItemID currentStoreItem;
    /// <summary>
    /// Scroll item seen on the previous frame, so Update redraws bat info only when the selection
    /// changes.
    /// </summary>
    CircularItem tempObj;

   
    public override void Awake()
    {
        base.Awake();

        // Sets the shared prefab to 140 by 200 before LoadStoreItems adds it to the scroll, so
        // every bat item made from it has that size.
        SetPrefabSize(140, 200);

        recommendedBatText = GlobalHelper.FindChildGameObject(transform, "recommendedBatText").GetComponent<Text>();
        levelText = GlobalHelper.FindChildGameObject(transform, "levelTxt").GetComponent<Text>();
        _ResourceItem = GameObject.Find("Resources");
        sprites = _ResourceItem.GetComponent<ResourceItems>().StoreItems;
        circularScrollCheck = this.GetComponentInChildren<CircularScroll>(true);
        batStoreObject = GlobalHelper.FindChildGameObject(this.transform, "Bat_ItemPanel");
        loadingGameObject = GlobalHelper.FindChildGameObject(this.transform, "LoadingSpinner");
        buyBtn = GlobalHelper.FindChildGameObject(this.transform, "buyBtn");
        equipBtn = GlobalHelper.FindChildGameObject(this.transform, "equippedBtn");
        watchRVBtn = GlobalHelper.FindChildGameObject(this.transform, "watchRVBtn");



        // The spinner stays visible until LoadStoreItems finishes; LoadStoreData is called first
        // so the coroutine can read store entries.
        loadingGameObject.SetActive(true);
        SingleTon<DataManager>.Instance.LoadStoreData();
        StartCoroutine(LoadStoreItems());

    }


    public override void OnClick(Button button)
    {
        base.OnClick(button);
        // DailyBack is handled outside the switch, so it runs after base.OnClick and then goes
        // back a screen.
        if (button.name.Equals("DailyBack"))
        {
            UIScreenManager.Instance.GoBack();
        }

        switch (button.name)
        {

            // Tells the store screen which section to open on before navigating to it.
            case "changeBatBtn":
                SingleTon<GameManager>.Instance.whatToShowOnStoreScreen = "Bats";
                UIScreenManager.Instance.GoToScreen(UIScreenID.Store, true);
                break;

            case "okBtn":
                // The mode settings must be in place before StartSuperSixesMode, so the match
                // starts as a swipe-controlled hit-sixer game with numberOfOvers set to 100.
                SetHitSixerModeCondition();
                SingleTon<SuperSixesModeManager>.Instance.StartSuperSixesMode();
                break;

            case "watchRVBtn":
                // Clearing the callback first leaves only this screen's handler subscribed, so no
                // earlier subscriber also receives the result.
                AdManager.Instance.OnVideoComplete = null;
                AdManager.Instance.OnVideoComplete += OnWatchingVideoAd;
                AdManager.Instance.ShowVideoAd();
                break;

            case "buyBtn":
                // Only chooses a pop-up: window 1 when coins suffice, otherwise window 3; no coins
                // are spent here.
                if (SingleTon<StoreManager>.Instance.HasEnoughCoins(currentStoreItem.price))
                {
                    WindowsController(1);

                }
                else
                {
                   
                    WindowsController(3);
                }
                break;


            case "equippedBtn":
                {
                    // Walks every bat button, equipping and saving the one whose id matches the
                    // selected item and marking each other button unequipped.
                    Button[] buttonComponents = batStoreObject.GetComponentsInChildren<Button>();
                    if (buttonComponents.Length > 0)
                    {
                        foreach (Button buttListElement in buttonComponents)
                        {
                            StoreItemID storeItemID = buttListElement.gameObject.GetComponent<StoreItemID>();
                            if (currentStoreItem.itemID == storeItemID.itemID)
                            {
                                storeItemID.Equip(true);

                                // The classic bat's id is forced to 0, under either spelling,
                                // before it is stored as the equipped bat.
                                if (storeItemID.itemName.Equals("Classic Bat")||storeItemID.itemName.Equals("CLASSIC BAT"))
                                {
                                    storeItemID.itemID = 0;
                                }
                               
                                SingleTon<StoreManager>.Instance.EquippedBatId = storeItemID.itemID;
                                // Bats unlocked by a watched ad are equipped but not saved; only
                                // other bats are written as EquippedBatID.
                                if (!SingleTon<StoreManager>.Instance.IsItemUnlockedForcely(storeItemID.itemID))
                                {
                                    SaveManager.SetInt("EquippedBatID", storeItemID.itemID);
                                }
                               ShowBatItemInfo(buttListElement.gameObject);
                                ShowEquippedBat();
                            }
                            else
                            {
                                storeItemID.Equip(false);
                            }
                          
                        }
                    }
                    break;
                }

            case "BuyConfirm":
                // Window 2 opens before the coin check; the charge, unlock and button changes
                // happen only when the check passes.
                WindowsController(2); //purchase popUp
                if (SingleTon<StoreManager>.Instance.HasEnoughCoins(currentStoreItem.price))
                {
                    // Passing the negated price to AddCoins deducts it, for example 500 off the
                    // balance for a 500-coin bat, and then the id is recorded as purchased.
                    SingleTon<StoreManager>.Instance.AddCoins(-currentStoreItem.price, false);
                    SingleTon<StoreManager>.Instance.AddToPurchasedIDsList(currentStoreItem.itemID);
                    equipBtn.GetComponent<Button>().interactable = true;
                    buyBtn.GetComponent<Button>().interactable = false;

                    Button[] buttonComponents = batStoreObject.GetComponentsInChildren<Button>();
                    if (buttonComponents.Length > 0)
                    {
                        foreach (Button buttListElement in buttonComponents)
                        {
                            int itemId = buttListElement.gameObject.GetComponent<StoreItemID>().itemID;
                            if (currentStoreItem.itemID == itemId)
                            {
                                // Hides the lock overlay and swaps in the unlocked sprite, so the
                                // scroll shows the purchase at once.
                                GlobalHelper.FindChildGameObject(buttListElement.transform, "Lock").SetActive(false);
                                buttListElement.gameObject.GetComponent<StoreItemID>().ChangeUnlockSprite(StoreITemType.BAT, currentStoreItem.itemID);
                            }
                        }
                    }
                }
                break;

            case "SuccessfulPurchaseCancel":
            case "BuyCoinsOK":
                WindowsController(0); //StoreScreen
                break;

        }

    }

    public override void Update()
    {
        base.Update();

        // Does nothing until the scroll has items, and ignores selections that are not bats.
        if (circularScrollCheck.items != null && circularScrollCheck.items.Length > 0)
        {
            if (circularScrollCheck.GetSelectedItem().GetComponent<StoreItemID>().itemType != StoreITemType.BAT)
            {
                return;
            }

            if (this.tempObj != this.circularScrollCheck.GetSelectedItem())
            {
                this.tempObj = this.circularScrollCheck.GetSelectedItem();
                ShowBatItemInfo(tempObj.gameObject);
            }
        }
    }

    private void OnEnable()
    {
        ShowEquippedBat();
        ShowCurrentChallengeInfo();

    }
    private void ShowEquippedBat()
    {
        int batId = SingleTon<StoreManager>.Instance.EquippedBatId;
        
        Debug.Log("SuperSixesScreen:"+ batId.ToString());
        DataManager.StoreData batData = SingleTon<DataManager>.Instance.GetStoreData(batId);
        if (batData != null)
        {
            if (batName != null)
            {
                batName.text = "SELECTED BAT : " + batData.name;
            }
        }
    }
    private void SetHitSixerModeCondition()
    {

        SingleTon<GameManager>.Instance.GameMode = GameMode.HitSixer;
        SingleTon<GameManager>.Instance.BattingControlType = BattingControlsType.Swipe;
        SingleTon<GameManager>.Instance.numberOfOvers = 100;
       

    }


    /// <summary>
    /// Waits 3 seconds, then adds one prefab per bat entry in StoreInfo, shows window 0 and hides
    /// the spinner, then waits another second before UpdateBatItems binds data to the scroll's
    /// buttons.
    /// </summary>
    IEnumerator LoadStoreItems()
    {
        yield return new WaitForSeconds(3f);
        for (int storeEleCount = 0; storeEleCount < SingleTon<GameManager>.Instance.StoreInfo.Count; storeEleCount++)
        {
            CreateStoreItems(storeEleCount);
        }
        WindowsController(0); // StoreScreen
        loadingGameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        UpdateBatItems();
    }

    /// <summary>
    /// id is the StoreInfo index passed to GetStoreData; only bat entries add a prefab.
    /// </summary>
    void CreateStoreItems(int id)
    {

        if (storePrefab != null)
        {
            DataManager.StoreData _tempItemData = SingleTon<DataManager>.Instance.GetStoreData(id);
            if (_tempItemData.ItemType == StoreITemType.BAT)
            {
                CreateStoreButton(id);
            }

        }

    }


    void CreateStoreButton(int batID)
    {
        // Each call appends the same prefab and does not use batID; binding a bat to a button
        // happens later, in UpdateStoreItemsButton.
        batStoreObject.GetComponent<CircularScroll>().itemPrefabs.Add(storePrefab);
    }


    // Resize storePrefab
    void SetPrefabSize(int width, int height) //Change the width and height
    {
        if (storePrefab == null) return;

        UIUtil.SetWidth(storePrefab.GetComponent<RectTransform>(), width);
        UIUtil.SetHeight(storePrefab.GetComponent<RectTransform>(), height);
    }


    /// <summary>
    /// Binds store entries to buttons in order, for example: if entries 0 and 2 are bats and 1 is
    /// not, entry 0 binds button 0 and entry 2 binds button 1.
    /// </summary>
    void UpdateBatItems()//StoreItemsButton
    {
        batno = 0;
        if (batStoreObject.GetComponentsInChildren<Button>() != null)
        {
            Button[] buttonComponents = batStoreObject.GetComponentsInChildren<Button>();
            if (buttonComponents.Length > 0)
            {
                for (int storeEleCount = 0; storeEleCount < SingleTon<GameManager>.Instance.StoreInfo.Count; storeEleCount++)
                {
                    UpdateStoreItems(storeEleCount);
                }
            }

        }

    }

    void UpdateStoreItems(int id) //Set Store images on Buttons
    {
       
        DataManager.StoreData _tempItemData = SingleTon<DataManager>.Instance.GetStoreData(id);
        if (_tempItemData.ItemType == StoreITemType.BAT)
        {
            UpdateStoreItemsButton(batno, StoreITemType.BAT, id);
            batno++;
        }
    }

    void UpdateStoreItemsButton(int itemno, StoreITemType itemType, int ID)
    {
        Button[] buttonComponents = batStoreObject.GetComponentsInChildren<Button>();
        if (buttonComponents.Length > 0)
        {
            // Positions past the last button bind nothing and reset batno instead.
            if (itemno < buttonComponents.Length)
            {
                StoreItemID storeItemID = buttonComponents[itemno].GetComponent<StoreItemID>();
                if (storeItemID != null)
                {
                    storeItemID.Init(itemType, ID,true);
                    // Renames the button after the bat, and OnClick matches buttons by name, so
                    // bat buttons carry item names rather than fixed names.
                    buttonComponents[itemno].name = storeItemID.itemName;
                }

            }
            else
            {
                batno = 0;
            }

        }

    }

    /// <summary>
    /// Activates only the window at windowID and hides the rest; an id outside the array hides
    /// every window.
    /// </summary>
    void WindowsController(int windowID)
    {
        if (storeWindows.Length > 0)
        {
            for (int storeEle = 0; storeEle < storeWindows.Length; storeEle++)
            {
                if (storeEle == windowID)
                {
                    storeWindows[storeEle].SetActive(true);
                }
                else
                {
                    storeWindows[storeEle].SetActive(false);
                }
            }
        }
    }

    void ShowBatItemInfo(GameObject obj) //setting the buttons on single panel 
    {
        if (obj.GetComponent<StoreItemID>() == null) return;

        StoreItemID itemIDVariable = obj.GetComponent<StoreItemID>();// gameObject containg information about which Bat is selected
        DataManager.StoreData _tempItemData = SingleTon<DataManager>.Instance.GetStoreData(itemIDVariable.itemID); //Getting all the properties of the selected Bat
        // The video button is hidden first, and shown again only for a bat that is neither bought
        // nor ad-unlocked, and only while a video ad is available.
        bool isRVButtonEnable = false;
        EnableVideoButton(isRVButtonEnable);



        if (!SingleTon<StoreManager>.Instance.IsAlreadyPurchased(itemIDVariable.itemID, false)&& !SingleTon<StoreManager>.Instance.IsItemUnlockedForcely(itemIDVariable.itemID))
        {
            isRVButtonEnable = AdManager.Instance.IsVideoAdAvailable();
            EnableVideoButton(isRVButtonEnable); //watch Video button is Enabled
        }

        string priceTagIcon = string.Empty;
        // A cost of 0 or less shows "BUY FREE"; otherwise it shows the cost, for example "BUY
        // 250".
        priceTagIcon = _tempItemData.CoinCost > 0 ? _tempItemData.CoinCost.ToString()+ string.Empty : "FREE";

        //tag icon setter
        buyBtn.transform.GetComponentInChildren<Text>().text = "BUY "+ priceTagIcon;

        //coin buy button enable/disable <-
        EnableBuyButton(!SingleTon<StoreManager>.Instance.IsAlreadyPurchased(itemIDVariable.itemID, false));


        Button button = equipBtn.GetComponent<Button>();//equip button enable/disable

        // Equip is pressable for bought or ad-unlocked bats; the branches below relabel it and
        // make it non-interactable when this bat is already equipped.
        button.interactable = SingleTon<StoreManager>.Instance.IsAlreadyPurchased(itemIDVariable.itemID, false)||
            SingleTon<StoreManager>.Instance.IsItemUnlockedForcely(itemIDVariable.itemID);

        // If equipped

        if (itemIDVariable.itemID == SingleTon<StoreManager>.Instance.EquippedBatId)
        {
            button.GetComponentInChildren<Text>().text = TextUtils.Get(Locale.EQUIPPED);
            UIUtil.SetInteractability(button,false);

        }
        else if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(itemIDVariable.itemID, false))
        {
            button.GetComponentInChildren<Text>().text = TextUtils.Get(Locale.EQUIP);
            UIUtil.SetInteractability(button.GetComponentInChildren<Button>(), true);

        }
        else if (!SingleTon<StoreManager>.Instance.IsAlreadyPurchased(itemIDVariable.itemID, false))
        {
            button.GetComponentInChildren<Text>().text = TextUtils.Get(Locale.EQUIP);
        }
        // Set last so the click handlers act on the bat whose info is now displayed.
        currentStoreItem = itemIDVariable;
    }



    void EnableVideoButton(bool isEnable)
    {
        watchRVBtn.SetActive(isEnable);
    }
    void EnableBuyButton(bool isEnable)
    {
        buyBtn.SetActive(isEnable);
    }


    /// <summary>
    /// Only a completed video (true) enables equip, disables the video button and unlocks the
    /// current bat through UnlockItemForOnce.
    /// </summary>
    void OnWatchingVideoAd(bool result)
    {
        Debug.Log("OnWatching Video Completed : " + result);
        if (result == true)
        {
            equipBtn.GetComponent<Button>().interactable = true;
            watchRVBtn.GetComponent<Button>().interactable = false;
            SingleTon<StoreManager>.Instance.UnlockItemForOnce(currentStoreItem.itemID);
        }
    }

    void ShowCurrentChallengeInfo()
    {
        // Shows a 1-based challenge number capped at the count: with 10 challenges, index 9 shows
        // 10/10, and index 10 gives 11, which exceeds 10, so it shows 10.
        int currentLevelInfo = SingleTon<SuperSixesModeManager>.Instance.CurrentChallengeindex + 1;
        currentLevelInfo = currentLevelInfo > SingleTon<SuperSixesModeManager>.Instance.superSixesChallenges.Count ? SingleTon<SuperSixesModeManager>.Instance.CurrentChallengeindex : currentLevelInfo;
        levelText.text = currentLevelInfo.ToString()+"/"+ SingleTon<SuperSixesModeManager>.Instance.superSixesChallenges.Count.ToString();

        // A recommended id below 0 leaves the recommendation text and image unchanged.
        if (SingleTon<SuperSixesModeManager>.Instance.GetCurrentChallenge().recommendedBatID > -1)
        {
            int batIdToCheck = SingleTon<SuperSixesModeManager>.Instance.GetCurrentChallenge().recommendedBatID;
            DataManager.StoreData batData = SingleTon<DataManager>.Instance.GetStoreData(batIdToCheck);
            if (batData != null)
            {
                recommendedBatText.text = "Recommended Bat : " + batData.name;
                if (batImage != null && sprites.Length > 0)
                {
                    // Uses the first sprite whose name equals the bat's image name; if none
                    // matches, the image stays as it was.
                    foreach (Sprite currentSprite in sprites)
                    {
                        if (currentSprite != null && currentSprite.name.Equals(batData.Imagename))
                        {
                            batImage.sprite = currentSprite;
                            break;
                        }
                    }

                }
            }
        }
    }

}

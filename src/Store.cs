/*
 * Runs the in-game store screen: it builds item buttons for the main, bat, ball, pack and coin
 * lists, switches which category panel is visible, shows a detail popup for the chosen item, and
 * carries out coin purchases, StoreManager purchases, video unlocks and equipping. Awake looks up
 * panels and list parents by child name and starts LoadStoreItems, which waits, creates the items
 * and then opens curStoreType; OnEnable may then jump straight to a category named in
 * GameManager.whatToShowOnStoreScreen. Button and toggle events arrive through OnClick and
 * OnValueChange, which dispatch on the control's name. WindowsController switches the five overlay
 * windows in storeWindow one at a time, and _currentSelectedItem carries the item chosen in the
 * detail popup to the buy, confirm, equip and video handlers.
 */
using UnityEngine;
using Privador.GameConsts.Enums;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Collections;
using Privador.UI;
using Privador;

/// <summary>
/// Store screen built on UIScreen; Awake, Update, OnClick, OnValueChange, onEscape and canGoBack
/// come from the base class.
/// </summary>
public class Store : UIScreen
{
    public GameObject storeItemPrefab;
    public GameObject CoinItemPrefab;
    public GameObject PackItemPrefab;
    /// <summary>
    /// Main-store prefabs; LoadStoreItems hands each one to the CircularScroll in StoreObjects[0]
    /// rather than instantiating it here.
    /// </summary>
    public GameObject[] storeItemPrefabs;
    /// <summary>
    /// Five overlay windows, indexed 0 to 4, that WindowsController switches one at a time. Index 1
    /// is the item detail popup, index 2 appears when coins are short, index 3 appears when coins
    /// suffice, and index 4 holds the purchase success text.
    /// </summary>
    public GameObject[] storeWindow;
    public GameObject LayerchangeObject;
    /// <summary>
    /// Indices 0, 1 and 2 hold the CircularScroll lists for main-store, bat and ball items; the
    /// Button children of the bat and ball lists are bound to store data by position.
    /// </summary>
    public GameObject[] StoreObjects;
    /// <summary>
    /// Per-type item lists that Awake builds only for MAINSTORE, BAT, BALL, PACKS and COINS, so
    /// indexing with any other type key throws.
    /// </summary>
    public Dictionary<StoreITemType, List<GameObject>> _storeItemsList;
    public GameObject Loading;
    private GameObject _ResourceItem;
    /// <summary>
    /// Delay in seconds before LoadStoreItems builds the lists; OnEnable adds 0.2 to it for the
    /// first redirect.
    /// </summary>
    int waitForSeconds = 3;
    public Text SuccessfulBuyWindow;
    private Store _store;
    /// <summary>
    /// Parent transforms for created items; CreateStoreButton indexes this directly, so it can only
    /// be called with the five keyed types.
    /// </summary>
    private Dictionary<StoreITemType, Transform> _storeItemParents;
    private Dictionary<StoreITemType, GameObject> _storePanels;
    private GameObject[] _mainstoreTogglePanels;
    /// <summary>
    /// Category whose panel is currently shown; EnableStore hides it before showing the next one.
    /// </summary>
    private StoreITemType _activeStore;
    private static Store instance;
    /// <summary>
    /// True from Awake until the end of the first OnEnable; it decides whether the redirect is
    /// delayed and whether OnEnable opens a category itself.
    /// </summary>
    private bool _isFirstTime;
    /// <summary>
    /// Hidden button whose name is changed so that OnClick or base.OnClick can be driven from code.
    /// </summary>
    private UnityEngine.UI.Button dummyButton;
    /// <summary>
    /// Set when the screen was opened for one specific category; back and escape then leave through
    /// the base class instead of returning to the main store.
    /// </summary>
    private bool isDirectlyGoingToRequiredStore;
    private bool isSubMenuBackBtnPressed;
    private Button[] MenuButtons;
    public static Store GetInstance()
    {
        return instance;
    }
    public Button closepopup, ok;
    [SerializeField]
    private StoreItemID _currentSelectedItem;
    public Sprite StorePopUpSprite;
    public Vector3 scaleRatio;
    public StoreITemType curStoreType;
    private Sprite[] StoreSprites;
    /// <summary>
    /// Running slot positions used while re-binding bat and ball buttons; every full pass resets
    /// them to 0 first.
    /// </summary>
    int batno = 0, ballno = 0;
    /// <summary>
    /// Running slot positions used while first creating bat, ball and pack items; nothing shown
    /// here resets them.
    /// </summary>
    int _BatListBoxid, _BallListBoxid, _PacksListBoxid;
    public Text inappLoadingText;
    public Button InappLoadingOK, InappLoadingClose;

    public override void Awake()
    {

        // The first Store to wake becomes the instance that GetInstance returns; any later one
        // still runs but is not registered.
        if (instance == null)
        {
            instance = this;
        }
            
        // Item sprites are taken from the scene object named Resources; StoreSprites stays unset
        // when that object's list is empty.
        _ResourceItem = GameObject.Find("Resources");
        _store = GetComponent<Store>();
        if (GlobalHelper.FindChildGameObject(this.transform, "inappLoadingText", true) != null)
        {
            inappLoadingText = GlobalHelper.FindChildGameObject(this.transform, "inappLoadingText", true).GetComponent<Text>();
        }
        if (GlobalHelper.FindChildGameObject(this.transform, "InappLoadingOK", true) != null)
        {
            InappLoadingOK = GlobalHelper.FindChildGameObject(this.transform, "InappLoadingOK", true).GetComponent<Button>();
        }

        if (_ResourceItem.GetComponent<ResourceItems>().StoreItems.Length > 0)
        {
            StoreSprites = _ResourceItem.GetComponent<ResourceItems>().StoreItems;
        }
        // The success text of window 4 is fetched once here, and SuccussPurchase rewrites it
        // before each success popup.
        SuccessfulBuyWindow = GlobalHelper.FindChildGameObject(storeWindow[4].transform, "SuccesfulPurchaseMessage_Txt", true).GetComponent<Text>();
        // One panel per category, found by child name. EnableStore shows and hides these, and
        // RefreshItemPurchaseStatus searches inside the tournament, special shot and revive
        // panels.
        _storePanels = new Dictionary<StoreITemType, GameObject>()
        {
            {
                StoreITemType.MAINSTORE,
                GlobalHelper.FindChildGameObject(this.transform,"MainStoreItems",true)
            },
            {
                StoreITemType.BAT,
                GlobalHelper.FindChildGameObject(this.transform,"BatItems_panel",true)
            },
            {
                StoreITemType.BALL,
                GlobalHelper.FindChildGameObject(this.transform,"BowlItems_Panel",true)
            },
            {
                StoreITemType.PACKS,
                GlobalHelper.FindChildGameObject(this.transform,"PacksItems_panel",true)
            },
            {
                StoreITemType.COINS,
                GlobalHelper.FindChildGameObject(this.transform,"CoinsItems_Panel",true)
            },
            {
                StoreITemType.SPECIALSHOTS,
                GlobalHelper.FindChildGameObject(this.transform,"SpecialShotItems_Panel",true)
            },
            {
                StoreITemType.TOURNAMENTS,
                GlobalHelper.FindChildGameObject(this.transform,"TournamentItems_Panel",true)
            },
            {
                StoreITemType.REVIVES,
                GlobalHelper.FindChildGameObject(this.transform,"ReviveItems_Panel",true)
            }
        };

        // The MAINSTORE parent is the Coin_Items object, which is also the second toggle panel
        // below.
        _storeItemParents = new Dictionary<StoreITemType, Transform>()
        {
            {
                StoreITemType.MAINSTORE,
                GlobalHelper.FindChildGameObject(this.transform,"Coin_Items",true).transform   
            },
            {
                StoreITemType.BAT,
                GlobalHelper.FindChildGameObject(this.transform,"Bat_Items_list",true).transform   
            },
            {
                StoreITemType.BALL,
                GlobalHelper.FindChildGameObject(this.transform,"Ball_Items_list",true).transform
            },
            {
                StoreITemType.PACKS,
                GlobalHelper.FindChildGameObject(this.transform,"Packs_Items_list",true).transform
            },
            {
                StoreITemType.COINS,
                GlobalHelper.FindChildGameObject(this.transform,"Coins_Items_list",true).transform
            }
        };

        // Index 0 is the cash panel and index 1 the coin panel. OnValueChange shows one and hides
        // the other, and RefreshMainStoreItems looks for purchased items under index 0.
        _mainstoreTogglePanels = new GameObject[]
        {
            GlobalHelper.FindChildGameObject(this.transform,"Cash_Items",true),
            GlobalHelper.FindChildGameObject(this.transform,"Coin_Items",true)
        };

        _storeItemsList = new Dictionary<StoreITemType, List<GameObject>>()
        {
            {
                StoreITemType.MAINSTORE,new List<GameObject>()
            },
            {
                StoreITemType.BAT,new List<GameObject>()
            },
            {
                StoreITemType.BALL,new List<GameObject>()
            },
            {
                StoreITemType.PACKS,new List<GameObject>()
            },
            {
                StoreITemType.COINS,new List<GameObject>()
            }
        };
        dummyButton = GlobalHelper.FindChildGameObject(this.transform, "DummyButton(DontDelete)", true).GetComponent<Button>();
        Loading.SetActive(false);
        base.Awake();
        // Store data is loaded before the coroutine starts because LoadStoreItems reads it through
        // GetStoreData to create the bat, ball and pack items.
        SingleTon<DataManager>.Instance.LoadStoreData();
        StartCoroutine(LoadStoreItems());
        // Marks that the first OnEnable is still to come; that call leaves opening a category to
        // LoadStoreItems.
        _isFirstTime = true;
    }

    /// <summary>
    /// On every appearance this resets the popup, hooks escape and seeds the interstitial counter.
    /// It then opens the remembered category, or on the very first appearance leaves that to
    /// LoadStoreItems.
    /// </summary>
    void OnEnable()
    {
        CloseItemInfoPopUp();
        // The handler is added here and removed in OnDisable, so escape is handled only while the
        // screen is enabled.
        onEscape += OnEscape;

        // The counter starts at 1 the first time; OnDisable advances it and wraps it.
        if (!SaveManager.HasKey("InterstitialCountForStore"))
        {
            SaveManager.SetInt("InterstitialCountForStore", 1);
        }
        // StoreManager is initialised here only while its item info has not been loaded.
        if (SingleTon<StoreManager>.Instance && !SingleTon<StoreManager>.Instance.isItemsInfoLoaded) SingleTon<StoreManager>.Instance.Init();
        if (!_isFirstTime)
        {
            // The enum's zero value means no category was remembered, so the main store is opened.
            if (curStoreType == 0)
                curStoreType = StoreITemType.MAINSTORE;
            EnableStore(curStoreType);
        }

        // Main-store cash items are rechecked on every appearance so that owned ones show their
        // tag.
        RefreshMainStoreItems();

        if (_isFirstTime)
        {
            // On the first appearance the lists exist only after LoadStoreItems finishes its own
            // waitForSeconds delay, so the redirect is deferred past that point; with the value 3
            // it runs after 3.2 seconds.
            Invoke("DirectlyGoToRequiredStore", waitForSeconds + 0.2f);
        }
        else
            DirectlyGoToRequiredStore();
        _isFirstTime = false;
    }
    /// <summary>
    /// On hide, a screen that was opened for one category clears that state together with
    /// canGoBack, and the interstitial counter advances.
    /// </summary>
    void OnDisable()
    {
        onEscape -= OnEscape;
        if(isDirectlyGoingToRequiredStore)
        {
            canGoBack = isDirectlyGoingToRequiredStore = false;
            curStoreType = StoreITemType.None;
        }
        // Trace: a stored 1 becomes 2, then 3. A stored 3 becomes 4, is logged, and is written
        // back as 1 because 4 > 3, so the saved value cycles 1, 2, 3.
        int count = SaveManager.GetInt("InterstitialCountForStore", 0);
        count++;
        SaveManager.SetInt("InterstitialCountForStore", count);
        Debug.Log("interstitial count " + count);
        if (count > 3)
        {
            SaveManager.SetInt("InterstitialCountForStore", 1);
        }
            
    }

    /// <summary>
    /// Reads GameManager.whatToShowOnStoreScreen and, when it names bats, balls or tournaments,
    /// opens that category by routing the renamed dummy button through OnClick.
    /// </summary>
    void DirectlyGoToRequiredStore()
    {
        if (!string.IsNullOrEmpty(GameManager.Instance.whatToShowOnStoreScreen))
        {
            // Any non-empty request sets both flags, including one that matches none of the three
            // names below; such a value is also left in place.
            canGoBack = isDirectlyGoingToRequiredStore = true;
        }
        else
            return;

        if (GameManager.Instance.whatToShowOnStoreScreen.Contains("Bats"))
        {
            // The request is cleared before the category opens, so it is acted on only once.
            GameManager.Instance.whatToShowOnStoreScreen = string.Empty;
            dummyButton.name = "BAT_Mode"; OnClick(dummyButton);
        }
        else if (GameManager.Instance.whatToShowOnStoreScreen.Contains("Balls"))
        {
            GameManager.Instance.whatToShowOnStoreScreen = string.Empty;
            dummyButton.name = "Bowl_Mode"; OnClick(dummyButton);
        }
        else if (GameManager.Instance.whatToShowOnStoreScreen.Contains("Tournaments"))
        {
            GameManager.Instance.whatToShowOnStoreScreen = string.Empty;
            dummyButton.name = "Tournaments_Mode"; OnClick(dummyButton);
        }
    }

    /// <summary>
    /// Shows the loading object and waits waitForSeconds. It then creates the main-store, bat,
    /// ball, pack and coin items, hides every panel and shows the remembered category.
    /// </summary>
    IEnumerator LoadStoreItems()
    {
        Loading.SetActive(true);
        yield return new WaitForSeconds(waitForSeconds);
        // Main-store prefabs are passed as itemPrefab, so CreateStoreButton adds them to the main
        // CircularScroll; the loop index doubles as the ID.
        for (int i = 0; i < storeItemPrefabs.Length; i++)
        {
            CreateStoreButton(i, StoreITemType.MAINSTORE, i, storeItemPrefabs[i]);
        }
        // One call runs per store-data entry; CreateStoreItems keeps per-type counters so each
        // type's items get consecutive slot positions.
        for (int i = 0; i < GameManager.Instance.StoreInfo.Count; i++)
        {
            CreateStoreItems(i);
        }
        for (int i = 0; i < StoreManager.Instance.items.Count; i++)
        {
            // At most five coin items are made, with IDs 9 to 13: i = 0 gives 9 and i = 4 gives
            // 13.
            if (i < 5)
                CreateStoreButton(i, StoreITemType.COINS, 9 + i);
        }
        Loading.SetActive(false);
        // Every panel is hidden, including those never filled here, so the EnableStore call below
        // leaves one panel shown.
        foreach (KeyValuePair<Enums.StoreITemType, GameObject> item in _storePanels)
        {
            item.Value.SetActive(false);
        }
        if (curStoreType == 0) curStoreType = StoreITemType.MAINSTORE;
        EnableStore(curStoreType);
        if (CoinsDisplay.Instance)
            CoinsDisplay.Instance.EnableCoinDisplay(true);

        if (PrivadorAnalytics.GetInstance())
        {
            PrivadorAnalytics.GetInstance().LogEvent("PRIVADOR CONTEST: Animated Logo in Store Laoding");
        }
    }

    public override void Update()
    {
        base.Update();
    }
    /// <summary>
    /// Activates storeWindow[id] and deactivates the other four. An id outside 0 to 4 matches no
    /// case and changes nothing, and all five entries are dereferenced, so each must be assigned.
    /// </summary>
    void WindowsController(int id)
    {
        switch (id)
        {
            case 0:
                storeWindow[0].SetActive(true);
                storeWindow[1].SetActive(false);
                storeWindow[2].SetActive(false);
                storeWindow[3].SetActive(false);
                storeWindow[4].SetActive(false);
                break;
            case 1:
                storeWindow[0].SetActive(false);
                storeWindow[1].SetActive(true);
                storeWindow[2].SetActive(false);
                storeWindow[3].SetActive(false);
                storeWindow[4].SetActive(false);
                break;
            case 2:
                storeWindow[0].SetActive(false);
                storeWindow[1].SetActive(false);
                storeWindow[2].SetActive(true);
                storeWindow[3].SetActive(false);
                storeWindow[4].SetActive(false);
                break;
            case 3:
                storeWindow[0].SetActive(false);
                storeWindow[1].SetActive(false);
                storeWindow[2].SetActive(false);
                storeWindow[3].SetActive(true);
                storeWindow[4].SetActive(false);
                break;
            case 4:
                storeWindow[0].SetActive(false);
                storeWindow[1].SetActive(false);
                storeWindow[2].SetActive(false);
                storeWindow[3].SetActive(false);
                storeWindow[4].SetActive(true);
                break;
        }
    }



    /// <summary>
    /// Callback from the ad manager after a rewarded video. On success the popup's equip button is
    /// enabled, the video button is disabled, and StoreManager unlocks the currently selected item
    /// for once.
    /// </summary>
    void OnWatchingVideoAd(bool result)
    {
        Debug.Log("OnWatching Video Completed : " + result);
        if (result)
        {
            GlobalHelper.FindChildGameObject(storeWindow[1].transform, "EquipBTN", true).GetComponent<Button>().interactable = true;
            GlobalHelper.FindChildGameObject(storeWindow[1].transform, "watchvideoBtn", true).GetComponent<Button>().interactable = false;
            StoreManager.Instance.UnlockItemForOnce(_currentSelectedItem.itemID);
        }
    }

    /// <summary>
    /// Dispatches on the clicked button's name after the base class has handled the click.
    /// CreateStoreButton and UpdateStoreItemsButton name item buttons after their store type, which
    /// is how the BAT, BALL, PACKS and COINS cases are reached.
    /// </summary>
    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "watchvideoBtn":
                // Clearing the delegate first leaves OnWatchingVideoAd as the only listener, so
                // repeated clicks do not stack handlers.
                PluginManager.AdManager.Instance.OnVideoComplete = null;
                PluginManager.AdManager.Instance.OnVideoComplete += OnWatchingVideoAd;
                PluginManager.AdManager.Instance.ShowVideoAd();
                break;
            case "BuyNowBTN":
                // Items whose name carries one of these three markers are bought through
                // StoreManager.PurchaseItem instead of with coins, and the view returns to window
                // 0 at once.
                if ((_currentSelectedItem.itemName.Contains("COINSDOUBLER")) || (_currentSelectedItem.itemName.Contains("OFFLINEMODE")) || (_currentSelectedItem.itemName.Contains("BUYENTIRESTORE")))
                {
                    if (_currentSelectedItem.itemName.Contains("COINSDOUBLER"))
                    {
                        StoreManager.Instance.PurchaseItem(StoreManager.StoreItems.CoinsDoubler);
                    }
                    else if (_currentSelectedItem.itemName.Contains("OFFLINEMODE"))
                    {
                        StoreManager.Instance.PurchaseItem(StoreManager.StoreItems.OfflineMode);
                    }
                    else if (_currentSelectedItem.itemName.Contains("BUYENTIRESTORE"))
                    {
                        StoreManager.Instance.PurchaseItem(StoreManager.StoreItems.BuyEntireStore);
                    }
                    WindowsController(0);
                    break;
                }

                // Coin-priced items go to confirm window 3 when the balance covers the price, and
                // to window 2 otherwise.
                if (StoreManager.Instance.HasEnoughCoins(_currentSelectedItem.price))
                {
                    WindowsController(3);
                }
                else if (storeWindow[2] != null)
                {
                    WindowsController(2);
                }
                break;
            case "Cancel":
                BacktoItemSelection();
                break;
            case "BuyConfirm":
                // The success text is written for every active type, although the COINS type skips
                // the rest of this case.
                SuccussPurchase(_activeStore);
                if (_activeStore != StoreITemType.COINS)
                {
                    // Coins are checked again at confirm time; when they fall short, window 2 is
                    // shown and nothing is deducted.
                    if (StoreManager.Instance.HasEnoughCoins(_currentSelectedItem.price))
                    {
                        // The price is subtracted by adding its negative, and then the id is
                        // recorded as purchased.
                        StoreManager.Instance.AddCoins(-_currentSelectedItem.price, false);
                        StoreManager.Instance.AddToPurchasedIDsList(_currentSelectedItem.itemID);
                        if (_activeStore == StoreITemType.BAT || _activeStore == StoreITemType.BALL)
                        {
                            // The popup switches from buy to equip, and the matching bat or ball
                            // in the list loses its lock and gets its unlocked sprite.
                            GlobalHelper.FindChildGameObject(storeWindow[1].transform, "EquipBTN", true).GetComponent<Button>().interactable = true;
                            GlobalHelper.FindChildGameObject(storeWindow[1].transform, "BuyNowBTN", true).GetComponent<Button>().interactable = false;
                            foreach (GameObject item in _storeItemsList[_activeStore])
                            {
                                if (item.GetComponent<StoreItemID>().itemID == _currentSelectedItem.itemID)
                                {
                                    GlobalHelper.FindChildGameObject(item.transform, "Lock", true).SetActive(false);
                                    item.GetComponent<StoreItemID>().ChangeUnlockSprite(_activeStore, _currentSelectedItem.itemID);
                                }
                            }
                        }
                        else if (_activeStore == StoreITemType.PACKS)
                        {
                            GlobalHelper.FindChildGameObject(storeWindow[1].transform, "BuyNowBTN", true).GetComponent<Button>().interactable = false;
                            foreach (GameObject item in _storeItemsList[_activeStore])
                            {
                                // Besides the pack just bought, any pack whose StoreItemID price
                                // is 0 or less is also tagged as purchased.
                                if (item.GetComponent<StoreItemID>().itemID == _currentSelectedItem.itemID || item.GetComponent<StoreItemID>().price <= 0)
                                {
                                    GlobalHelper.FindChildGameObject(item.transform, "purchased", true).SetActive(true);
                                }
                            }
                        }


                        // The coroutine's first step shows window 4; the one-second wait that
                        // follows does nothing further.
                        StartCoroutine(PopUpAnimation());
                        // After each coin purchase, owning id 32, 33 or 34, which _idtoItemName
                        // maps to TITAN, GOLDEN and CUSTOM, unlocks the whole matching group.
                        if (StoreManager.Instance.IsAlreadyPurchased(32))
                        {
                            UnlockStoreItemsPackMode("TITAN");
                        }
                        if (StoreManager.Instance.IsAlreadyPurchased(33))
                        {
                            UnlockStoreItemsPackMode("GOLDEN");
                        }
                        if (StoreManager.Instance.IsAlreadyPurchased(34))
                        {
                            UnlockStoreItemsPackMode("CUSTOM");
                        }
                    }
                }
                else
                {
                    WindowsController(2);
                }
                break;
            case "CancelBTN":
                CloseItemPopupCancel();
                break;
            case "EquipBTN":
                if (_activeStore == StoreITemType.BAT || _activeStore == StoreITemType.BALL)
                {
                    foreach (GameObject item in _storeItemsList[_activeStore])
                    {
                        StoreItemID temp = item.GetComponent<StoreItemID>();
                        if (temp.itemID == _currentSelectedItem.itemID)
                        {
                            temp.Equip(true);
                            if (_activeStore == StoreITemType.BAT)
                            {
                                // A bat named as the classic bat has its component's itemID
                                // overwritten with 0 before it is stored as the equipped id, so it
                                // is equipped and saved as 0.
                                if (temp.itemName.Contains("Classic Bat") || temp.itemName.Contains("CLASSIC BAT"))
                                {
                                    temp.itemID = 0;
                                }
                                StoreManager.Instance.EquippedBatId = temp.itemID;
                                // An item that IsItemUnlockedForcely reports as unlocked is
                                // equipped in StoreManager, but its id is not written to
                                // SaveManager.
                                if (!StoreManager.Instance.IsItemUnlockedForcely(temp.itemID))
                                    SaveManager.SetInt("EquippedBatID", temp.itemID);
                            }
                            else if (_activeStore == StoreITemType.BALL)
                            {
                                StoreManager.Instance.EquippedBallId = temp.itemID;
                                if (!StoreManager.Instance.IsItemUnlockedForcely(temp.itemID))
                                    SaveManager.SetInt("EquippedBallID", temp.itemID);
                            }
                        }
                        else
                        {
                            // Every other item in the list is unequipped, so only the chosen item
                            // stays equipped.
                            temp.Equip(false);
                        }
                    }
                }

                WindowsController(0);
                CloseItemInfoPopUp();
                break;
            case "BAT":
            case "BALL":
            case "PACKS":
                ShowItemInfo(button.GetComponent<StoreItemID>());
                break;
            case "COINS":
                // A coin button is bought by its coinItemType; a button without a StoreItemID does
                // nothing.
                StoreItemID temp1 = button.GetComponent<StoreItemID>();
                if (temp1 != null)
                {
                    StoreManager.Instance.PurchaseItem(temp1.coinItemType);
                }
                break;

            case "BAT_Mode":
                EnableStore(StoreITemType.BAT);
                // Entering the bat or ball category re-binds the scroll buttons to store data
                // every time.
                UpdateBatItems();
                
                break;
            case "Bowl_Mode":
                EnableStore(StoreITemType.BALL);
                UpdateBallItems();
                break;
            case "Coins_Mode":
                EnableStore(StoreITemType.COINS);
                break;
            case "Player_Mode":
                EnableStore(StoreITemType.MAINSTORE);
                // When the previous screen is already CustomTeam, the two screens are swapped
                // before navigating to it.
                if (UIScreenManager.Instance.IsPrevScreenThis(UIEnums.UIScreenID.CustomTeam))
                {
                    UIScreenManager.Instance.SwapScreens();
                }
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.CustomTeam, true);
                break;
            case "Pack_Mode":
                EnableStore(StoreITemType.PACKS);
                UpdatePacksPrices();
                break;
            case "Tournaments_Mode":
                EnableStore(StoreITemType.TOURNAMENTS);
                RefreshItemPurchaseStatus(StoreITemType.TOURNAMENTS);
                break;
            case "SpecialShots_Mode":
                EnableStore(StoreITemType.SPECIALSHOTS);
                RefreshItemPurchaseStatus(StoreITemType.SPECIALSHOTS);
                break;
            case "Revives_Mode":
                EnableStore(StoreITemType.REVIVES);
                RefreshItemPurchaseStatus(StoreITemType.REVIVES);
                break;
            case "BacktoStore":
                // A screen opened for one category leaves through the base class's Back handling
                // instead of going to the main store.
                if(isDirectlyGoingToRequiredStore)
                {
                    dummyButton.name = "Back"; base.OnClick(dummyButton);
                }
                else
                    EnableStore(StoreITemType.MAINSTORE);
                break;
            case "CloseBuyCoinsPopUp":
            case "OK":
                // Both names close the short-of-coins window by returning to the detail popup.
                if (storeWindow[2] != null)
                {
                    WindowsController(1);
                }
                break;
            case "BuyCoins":
                // Opens the coin category; CloseItemInfoPopUp then clears the selection and ends
                // with window 0 shown.
                WindowsController(1);
                EnableStore(StoreITemType.COINS);
                CloseItemInfoPopUp();
                break;
            case "ClosePopUp":
                WindowsController(1);
                break;
            case "CoinsDoubler":
                ShowItemInfo(button.GetComponent<StoreItemID>());
                break;
            case "OfflineMode":
                ShowItemInfo(button.GetComponent<StoreItemID>());
                break;
            case "BuyTheStore":
                ShowItemInfo(button.GetComponent<StoreItemID>());
                break;
            case "FrontFootShot":
                StoreManager.Instance.PurchaseItem(StoreManager.StoreItems.FrontFootShot);
                break;
            case "DilscoopShot":
                StoreManager.Instance.PurchaseItem(StoreManager.StoreItems.DilscoopShot);
                break;
            case "_360Shot":
                StoreManager.Instance.PurchaseItem(StoreManager.StoreItems._360Shot);
                break;
            case "SPComboPack":
                StoreManager.Instance.PurchaseItem(StoreManager.StoreItems.SpecialShotsCombo);
                break;
            case "SpecialShotsSubscribe":
                StoreManager.Instance.PurchaseItem(StoreManager.StoreItems.SpecialShots_SubscribeAll);
                break;
            case "Preview":
                // The preview animation lives on the Preview button's parent; when the parent has
                // none, nothing happens.
                Transform temp2 = button.transform;
                SpriteAnimCustomzied animator = temp2.parent.GetComponent<SpriteAnimCustomzied>();
                if (animator != null)
                {
                    animator.StartAnimation();
                }
                break;
            case "WorldT20":
                StoreManager.Instance.PurchaseItem(StoreManager.StoreItems.Tournaments_WorldT20);
                break;
            case "AsiaCup":
                StoreManager.Instance.PurchaseItem(StoreManager.StoreItems.Tournaments_AsiaCup);
                break;
            case "TournmentComboPack":
                StoreManager.Instance.PurchaseItem(StoreManager.StoreItems.Tournaments_Combo);
                break;
            case "TournamentSubscribe":
                StoreManager.Instance.PurchaseItem(StoreManager.StoreItems.Tournaments_SubscribeAll);
                break;
			case  "NOVICE":
				// The three packs are bought through StoreManager.PurchaseItem; SetPriceFromServer
				// fills their price labels.
				StoreManager.Instance.PurchaseItem(StoreManager.StoreItems.NovicePack);
				break;
			case "MASTER":
                StoreManager.Instance.PurchaseItem(StoreManager.StoreItems.MasterPack);
				break;
			case "LEGEND":
                StoreManager.Instance.PurchaseItem(StoreManager.StoreItems.LegendPack);
                break;
		}
    }

    /// <summary>
    /// Switches the main store between its cash and coin panels. val is not read, so the switch
    /// also runs when the named toggle turns off.
    /// </summary>
    public override void OnValueChange(Toggle t, bool val)
    {
        base.OnValueChange(t, val);
        switch (t.name)
        {
            case "CashToggle":
                _mainstoreTogglePanels[0].SetActive(true);
                _mainstoreTogglePanels[1].SetActive(false);
                break;
            case "CoinsToggle":
                _mainstoreTogglePanels[0].SetActive(false);
                _mainstoreTogglePanels[1].SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears the popup and then shows window 0; CloseItemInfoPopUp already ends on window 0.
    /// </summary>
    void CloseItemPopupCancel()
    {
        CloseItemInfoPopUp();
        WindowsController(0);
    }

    /// <summary>
    /// Returns from the confirm or success window to window 0 and keeps the selected item.
    /// </summary>
    void BacktoItemSelection()
    {
        WindowsController(0);
    }

    /// <summary>
    /// Re-binds every store-data entry to the bat and ball scroll buttons. This method and
    /// UpdateBallItems both make a full pass over both types; they differ only in which scroll must
    /// have buttons first.
    /// </summary>
    public void UpdateBatItems()
    {
        ballno = 0; batno = 0;
        if (StoreObjects[1].GetComponentsInChildren<Button>() != null)
        {
            Button[] _selectButton1 = StoreObjects[1].GetComponentsInChildren<Button>();
            if (_selectButton1.Length > 0)
            {
                for (int i = 0; i < GameManager.Instance.StoreInfo.Count; i++)
                {
                    UpdateStoreItems(i);
                }
            }
        }
    }
    public void UpdateBallItems()
    {
        ballno = 0; batno = 0;
        if (StoreObjects[2].GetComponentsInChildren<Button>() != null)
        {
            Button[] _selectButton1 = StoreObjects[2].GetComponentsInChildren<Button>();
            if (_selectButton1.Length > 0)
            {
                for (int i = 0; i < GameManager.Instance.StoreInfo.Count; i++)
                {
                    UpdateStoreItems(i);
                }
            }
        }
    }

    /// <summary>
    /// Marks every bat (TITAN) or every ball (GOLDEN) as purchased, removes their locks, swaps
    /// their sprites and closes the popup. CUSTOM instead asks StoreManager to unlock all players
    /// and leaves the popup open; names are matched by substring in that order.
    /// </summary>
    public void UnlockStoreItemsPackMode(string name)
    {
        StoreITemType _itemtype = StoreITemType.None;
        if (name.Contains("TITAN"))
        {
            _itemtype = StoreITemType.BAT;
        }
        else if (name.Contains("GOLDEN"))
        {
            _itemtype = StoreITemType.BALL;
        }
        else if (name.Contains("CUSTOM"))
        {
            SingleTon<StoreManager>.Instance.UnlockAllPlayers();
        }
        if (_itemtype != StoreITemType.None)
        {
            foreach (GameObject item in _storeItemsList[_itemtype])
            {
                int id = item.GetComponent<StoreItemID>().itemID;
                StoreManager.Instance.AddToPurchasedIDsList(id);
                GlobalHelper.FindChildGameObject(item.transform, "Lock", true).SetActive(false);
                item.GetComponent<StoreItemID>().ChangeUnlockSprite(_itemtype, id);
            }
            CloseItemInfoPopUp();
        }
        
        
    }
    /// <summary>
    /// Resets the re-binding counters so the next UpdateStoreItems pass starts at slot 0.
    /// </summary>
    public void resetBatno()
    {
        ballno = 0;
        batno = 0;
    }
    /// <summary>
    /// Runs the same full re-binding pass as UpdateBatItems without checking for buttons.
    /// </summary>
    public void UpdateStoreInfo()
    {
        ballno = 0;
        batno = 0;
        for (int i = 0; i < GameManager.Instance.StoreInfo.Count; i++)
        {
            UpdateStoreItems(i);
        }
    }
    IEnumerator PopUpAnimation()
    {
        WindowsController(4);
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Builds the success message for bats, balls and packs; for any other type the text keeps what
    /// it held.
    /// </summary>
    void SuccussPurchase(StoreITemType itemtype)
    {
        switch (itemtype)
        {
            case StoreITemType.BAT:
				SuccessfulBuyWindow.text = "     " + TextUtils.Get(Locale.CONGRATULATIONS) + "!!!\n " + TextUtils.Get(Locale.PURCHASE_SUCCESS_BAT);
                break;
            case StoreITemType.BALL:
				SuccessfulBuyWindow.text = "     " + TextUtils.Get(Locale.CONGRATULATIONS)+ "!!!\n " + TextUtils.Get(Locale.PURCHASE_SUCCESS_BALL);
                break;
            case StoreITemType.PACKS:
				SuccessfulBuyWindow.text = "     " + TextUtils.Get(Locale.CONGRATULATIONS) + "!!!\n " + TextUtils.Get(Locale.PURCHASE_SUCCESS_PACK);
                break;
        }
    }

    /// <summary>
    /// Shows one category panel and hides the previous one. Nothing happens before Awake has built
    /// the panels or when the request is None. A type without a panel leaves _activeStore
    /// unchanged, and curStoreType is then synced to it, so the current category stays.
    /// </summary>
    public void EnableStore(StoreITemType itemType)
    {
        if (_storePanels == null || _storePanels.Count <= 0 || itemType == StoreITemType.None)
            return;
        if (_activeStore != StoreITemType.None)
        {
            if (_storePanels.ContainsKey(_activeStore))
            {
                _storePanels[_activeStore].SetActive(false);
            }
        }
        if (_storePanels.ContainsKey(itemType))
        {
            _storePanels[itemType].SetActive(true);
            _activeStore = itemType;
        }
        curStoreType = _activeStore;
    }

    /// <summary>
    /// Instantiates a coin or pack item under its parent and records it in _storeItemsList. For
    /// bats, balls and main-store prefabs it only adds a prefab to the matching CircularScroll.
    /// Passing itemPrefab selects the main-store path whatever itemType is.
    /// </summary>
    void CreateStoreButton(int listitemno, StoreITemType itemType, int ID, GameObject itemPrefab = null)
    {
        Transform itemParent = _storeItemParents[itemType];
        GameObject temp = null;
        if (itemPrefab == null)
        {
            if (itemType == StoreITemType.COINS)
            {
                temp = Instantiate(CoinItemPrefab);
                temp.name = itemType.ToString();
                temp.transform.SetParent(itemParent);
                if (_storeItemsList.ContainsKey(itemType))
                {
                    _storeItemsList[itemType].Add(temp);
                }
                StoreItemID itemdetails = temp.GetComponent<StoreItemID>();
                if (itemdetails != null)
                {
                    itemdetails.Init(itemType, ID, true);
                }
                return;
            }
            if (itemType == StoreITemType.PACKS)
            {
                temp = Instantiate(PackItemPrefab);
                temp.name = itemType.ToString();
                temp.transform.SetParent(itemParent);
                if (_storeItemsList.ContainsKey(itemType))
                {
                    _storeItemsList[itemType].Add(temp);
                }
                StoreItemID itemdetails = temp.GetComponent<StoreItemID>();
                if (itemdetails != null)
                {
                    // The pack's amount is set before Init. ID is a store-data index that
                    // _idtoItemName turns into a pack name, and GetPriceForPack needs a non-null
                    // name because it calls ToUpper on it.
                    itemdetails.amount = GetPriceForPack(_idtoItemName(ID));
                    itemdetails.Init(itemType, ID, true);
                }
                return;
            }
            if (itemType == StoreITemType.BAT)
            {
                StoreObjects[1].GetComponent<CircularScroll>().itemPrefabs.Add(storeItemPrefab);
            }
            if (itemType == StoreITemType.BALL)
            {
                StoreObjects[2].GetComponent<CircularScroll>().itemPrefabs.Add(storeItemPrefab);
            }
        }
        else
        {
            StoreObjects[0].GetComponent<CircularScroll>().itemPrefabs.Add(itemPrefab);
        }
    }
    /// <summary>
    /// Binds store-data entry i to the next bat or ball slot. For example, entries BAT, BALL, BAT
    /// put index 0 in bat slot 0, index 1 in ball slot 0 and index 2 in bat slot 1. Other types are
    /// ignored.
    /// </summary>
    public void UpdateStoreItems(int i)
    {
        if (storeItemPrefab != null)
        {
            DataManager.StoreData data = SingleTon<DataManager>.Instance.GetStoreData(i);
            switch (data.ItemType)
            {

                case StoreITemType.BAT:
                    UpdateStoreItemsButton(batno, StoreITemType.BAT, i);
                    batno = batno + 1;
                    break;
                case StoreITemType.BALL:
                    UpdateStoreItemsButton(ballno, StoreITemType.BALL, i);
                    ballno = ballno + 1;
                    break;
            }
        }
    }

    /// <summary>
    /// Maps the three pack ids to the names that GetPriceForPack and UnlockStoreItemsPackMode
    /// expect; any other id gives null.
    /// </summary>
    string _idtoItemName(int id)
    {
        if (id == 32)
        {
            return "TITAN";
        }
        else if (id == 33)
        {
            return "GOLDEN";
        }
        else if (id == 34)
        {
            return "CUSTOM";
        }
        return null;
    }
    /// <summary>
    /// Names the button at slot itemno after the type, initialises its StoreItemID with the
    /// store-data index, adds it to the type's list and reapplies any owned group unlock. The
    /// button arrays are read again on every call.
    /// </summary>
    void UpdateStoreItemsButton(int itemno, StoreITemType itemType, int ID)
    {
        Button[] list3 = StoreObjects[1].GetComponentsInChildren<Button>();
        Button[] list4 = StoreObjects[2].GetComponentsInChildren<Button>();
        if (itemType == StoreITemType.BAT)
        {
            if (list3.Length > 0)
            {
                if (itemno < list3.Length)
                {
                    list3[itemno].name = itemType.ToString();
                    StoreItemID details = list3[itemno].GetComponent<StoreItemID>();
                    if (details != null)
                    {
                        details.Init(itemType, ID, true);
                    }
                    if (_storeItemsList.ContainsKey(itemType))
                    {
                        _storeItemsList[itemType].Add(list3[itemno].gameObject);
                    }
                    if (StoreManager.Instance.IsAlreadyPurchased(32))
                    {
                        UnlockStoreItemsPackMode("TITAN");
                    }
                }
                else
                {
                    // Past the last button the item is skipped and the counter is set to 0, then
                    // the caller adds 1. With 3 bat buttons, a fourth bat is dropped and a fifth
                    // goes to slot 1.
                    batno = 0;
                }
            }
        }
        else if (itemType == StoreITemType.BALL)
        {
            if (list4.Length > 0)
            {
                if (itemno < list4.Length)
                {
                    list4[itemno].name = itemType.ToString();
                    StoreItemID details = list4[itemno].GetComponent<StoreItemID>();
                    if (details != null)
                    {
                        details.Init(itemType, ID, true);
                    }
                    if (_storeItemsList.ContainsKey(itemType))
                    {
                        _storeItemsList[itemType].Add(list4[itemno].gameObject);
                    }
                    if (StoreManager.Instance.IsAlreadyPurchased(33))
                    {
                        UnlockStoreItemsPackMode("GOLDEN");
                    }
                }
                else
                {
                    ballno = 0;
                }
            }
        }
        // The CUSTOM unlock is checked on every call, whatever the type.
        if (StoreManager.Instance.IsAlreadyPurchased(34))
        {
            UnlockStoreItemsPackMode("CUSTOM");
        }
    }

    /// <summary>
    /// Shows or hides the popup's video button; showing it also makes it clickable again after
    /// OnWatchingVideoAd disabled it.
    /// </summary>
    void EnableVideoButton(bool isEnable)
    {
        GameObject watchVideobtn = GlobalHelper.FindChildGameObject(storeWindow[1].transform, "watchvideoBtn", true);
        if (watchVideobtn != null)
        {
            watchVideobtn.SetActive(isEnable);
            if (isEnable)
            {
                watchVideobtn.GetComponent<Button>().interactable = true;
            }
        }
    }

    /// <summary>
    /// Fills the detail popup for one item, using store data looked up by its itemID. It picks the
    /// bat, ball or pack image and offers the video button only for unowned, non-force-unlocked
    /// bats and balls when an ad is ready. It then sets the price text, name, descriptions and
    /// equip button.
    /// </summary>
    void ShowItemInfo(StoreItemID storeItemId)
    {
        WindowsController(1);
        DataManager.StoreData storeItem = SingleTon<DataManager>.Instance.GetStoreData(storeItemId.itemID);
        storeItemId.Init(storeItemId.itemType, storeItemId.itemID, true);
        EnableVideoButton(false);
        Image newImage = null;
        if (storeItemId.itemType == StoreITemType.BAT)
        {
            newImage = GlobalHelper.FindChildGameObject(storeWindow[1].transform, "BatImage", true).GetComponent<Image>();
            bool isEnable = false;
            if (!StoreManager.Instance.IsAlreadyPurchased(storeItemId.itemID) && !StoreManager.Instance.IsItemUnlockedForcely(storeItemId.itemID))
            {
                isEnable = PluginManager.AdManager.Instance.IsVideoAdAvailable();
                EnableVideoButton(isEnable);
            }
        }
        else if (storeItemId.itemType == StoreITemType.BALL)
        {
            newImage = GlobalHelper.FindChildGameObject(storeWindow[1].transform, "BallImage", true).GetComponent<Image>();
            bool isEnable = false;
            if (!StoreManager.Instance.IsAlreadyPurchased(storeItemId.itemID) && !StoreManager.Instance.IsItemUnlockedForcely(storeItemId.itemID))
            {
                isEnable = PluginManager.AdManager.Instance.IsVideoAdAvailable();
                EnableVideoButton(isEnable);
            }
        }
        else if (storeItemId.itemType == StoreITemType.PACKS)
        {
            newImage = GlobalHelper.FindChildGameObject(storeWindow[1].transform, "PackImage", true).GetComponent<Image>();
        }
        if (newImage != null)
        {
            newImage.gameObject.SetActive(true);
            // The large sprite is preferred, and the small one is the fallback.
            if (storeItemId.imageSpriteBig != null)
                newImage.sprite = storeItemId.imageSpriteBig;
            else
                newImage.sprite = storeItemId.imageSprite;
        }
        string priceTobeSet = string.Empty;
        bool isSpecialPackItem = false;
        // OTHERS items take their price string from StoreManager's item table, matched by the same
        // name markers that BuyNowBTN uses.
        if (storeItemId.itemType == StoreITemType.OTHERS)
        {
            isSpecialPackItem = true;
            if (storeItemId.itemName.Contains("COINSDOUBLER"))
            {
                priceTobeSet = StoreManager.Instance.items[StoreManager.StoreItems.CoinsDoubler].price;
            }
            else if (storeItemId.itemName.Contains("OFFLINEMODE"))
            {
                priceTobeSet = StoreManager.Instance.items[StoreManager.StoreItems.OfflineMode].price;
            }
            else if (storeItemId.itemName.Contains("BUYENTIRESTORE"))
            {
                priceTobeSet = StoreManager.Instance.items[StoreManager.StoreItems.BuyEntireStore].price;
            }

        }
        else if (storeItemId.itemType == StoreITemType.BAT || storeItemId.itemType == StoreITemType.BALL)
        {
            // A coin cost of 0 or less shows FREE; otherwise the number is shown, so 150 shows
            // 150.
            priceTobeSet = (storeItem.CoinCost > 0) ? storeItem.CoinCost + string.Empty : "FREE";
        }
        else if (storeItemId.itemName.Contains("Custom"))
        {
            priceTobeSet = (storeItem.CoinCost > 0) ? storeItem.CoinCost + string.Empty : "FREE";
        }
        else
        {
            // Any remaining item, such as a pack, shows the total from GetPriceForPack.
            priceTobeSet = GetPriceForPack(storeItemId.itemName) + string.Empty;
        }
        GameObject priceHolder = GlobalHelper.FindChildGameObject(storeWindow[1].transform, "PriceData", true);
        priceHolder.GetComponent<Text>().text = priceTobeSet;
        // The icon beside the price is hidden for OTHERS items unless their price reads FREE.
        GlobalHelper.FindChildGameObject(priceHolder.transform, "Image", true).SetActive(!isSpecialPackItem || priceTobeSet == "FREE");
        GlobalHelper.FindChildGameObject(storeWindow[1].transform, "BuyNowBTN", true).GetComponent<Button>().interactable = !StoreManager.Instance.IsAlreadyPurchased(storeItemId.itemID);
        GlobalHelper.FindChildGameObject(storeWindow[1].transform, "ItemName", true).GetComponentInChildren<Text>().text = storeItem.name + string.Empty;
        GlobalHelper.FindChildGameObject(storeWindow[1].transform, "SkillInfoTxt", true).GetComponentInChildren<Text>().text = storeItem.ShortDescription + string.Empty;
        GlobalHelper.FindChildGameObject(storeWindow[1].transform, "InfoPanelTxt", true).GetComponent<Text>().text = storeItem.Description;
        Button temp = GlobalHelper.FindChildGameObject(storeWindow[1].transform, "EquipBTN", true).GetComponentInChildren<Button>();
        if (storeItemId.itemType == StoreITemType.BAT || storeItemId.itemType == StoreITemType.BALL)
        {
            temp.interactable = (StoreManager.Instance.IsAlreadyPurchased(storeItemId.itemID) || StoreManager.Instance.IsItemUnlockedForcely(storeItemId.itemID));
            // An item matching either equipped id is labelled as equipped and made
            // non-interactable, which overrides the interactable value set just above.
            if (storeItemId.itemID == StoreManager.Instance.EquippedBatId || storeItemId.itemID == StoreManager.Instance.EquippedBallId)
            {
				temp.GetComponentInChildren<Text>().text = TextUtils.Get(Locale.EQUIPPED);
                UIUtil.SetInteractability(temp, false);
            }
            else if (StoreManager.Instance.IsAlreadyPurchased(storeItemId.itemID))
            {
				temp.GetComponentInChildren<Text>().text = TextUtils.Get(Locale.EQUIP);
                UIUtil.SetInteractability(temp.GetComponentInChildren<Button>(), true);
            }
            else if(!StoreManager.Instance.IsAlreadyPurchased(storeItemId.itemID)) {
				temp.GetComponentInChildren<Text>().text = TextUtils.Get(Locale.EQUIP);
            }
        }
        else
        {
            // Items other than bats and balls hide the equip button; CloseItemInfoPopUp shows it
            // again.
            if (temp != null)
                temp.gameObject.SetActive(false);
        }
        // The selection is stored last, after every popup field has been set.
        _currentSelectedItem = storeItemId;
    }

    /// <summary>
    /// Resets the detail popup: it hides all three images, restores the equip button, drops the
    /// selection and returns to window 0.
    /// </summary>
    void CloseItemInfoPopUp()
    {
        GlobalHelper.FindChildGameObject(storeWindow[1].transform, "BatImage", true).SetActive(false);
        GlobalHelper.FindChildGameObject(storeWindow[1].transform, "BallImage", true).SetActive(false);
        GlobalHelper.FindChildGameObject(storeWindow[1].transform, "PackImage", true).SetActive(false);
        GlobalHelper.FindChildGameObject(storeWindow[1].transform, "EquipBTN", true).SetActive(true);
        _currentSelectedItem = null;
        WindowsController(0);
    }

    /// <summary>
    /// Creates the item for store-data entry i in its type's list, using a per-type counter as the
    /// slot position; other types are skipped, and the method returns null in every case.
    /// </summary>
    Button CreateStoreItems(int i)
    {
        if (storeItemPrefab != null)
        {
            DataManager.StoreData data = SingleTon<DataManager>.Instance.GetStoreData(i);
            switch (data.ItemType)
            {
                case StoreITemType.BAT:
                    CreateStoreButton(_BatListBoxid, StoreITemType.BAT, i);
                    _BatListBoxid++;
                    break;
                case StoreITemType.BALL:
                    CreateStoreButton(_BallListBoxid, StoreITemType.BALL, i);
                    _BallListBoxid++;
                    break;
                case StoreITemType.PACKS:
                    CreateStoreButton(_PacksListBoxid, StoreITemType.PACKS, i);
                    _PacksListBoxid++;
                    break;
            }
        }
        return null;

    }

    /// <summary>
    /// Sets canGoBack only after the current frame has ended.
    /// </summary>
    IEnumerator EnableCanGoBack()
    {
        yield return new WaitForEndOfFrame();
        canGoBack = true;
    }
    void OnEscape()
    {
        // Escape is ignored while the loading object is shown.
        if (Loading.activeSelf)
            return;
        // Escape leaves a sub-store for the main store or its caller, and from the main store goes
        // to the main menu, then closes any open popup.
        if(_activeStore != StoreITemType.MAINSTORE && !Loading.activeSelf && !storeWindow[1].activeInHierarchy && !storeWindow[3].activeInHierarchy && !storeWindow[4].activeInHierarchy)
        {
            if(isDirectlyGoingToRequiredStore)
            {
                dummyButton.name = "Back"; base.OnClick(dummyButton);
            }
            else
                EnableStore(StoreITemType.MAINSTORE);
        } else if (_activeStore == StoreITemType.MAINSTORE)
			UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu, true);
        // Closing window 1 or 2 also drops the selection, whereas window 3 or 4 only returns to
        // window 0.
        if (storeWindow[1].activeInHierarchy || storeWindow[2].activeInHierarchy)
        {
            CloseItemPopupCancel();
        }
        if (storeWindow[3].activeInHierarchy || storeWindow[4].activeInHierarchy)
        {
            BacktoItemSelection();
        }
    }
	// Here, we are getting a discounted price for Packs. Below are the rules:
	// 1. Only items not yet purchased are counted (for players, those with a BUY or VIDEO condition).
	// 2. If only one such item is left, the price is the displayed price.
	//        - NO DISCOUNT IS APPLICABLE.
	// 3. Otherwise,
	//        - DISCOUNT OF 15%
	//        - If the discounted price is 0 or -ve, then it would be 0.
	public int GetPriceForPack(string packName)
	{
		int discountPrice = 0;
		int noOfPlayers = 0;
		if(packName.ToUpper().Contains("CUSTOM"))
		{
			// Counts every BUY or VIDEO player in the available teams whose id is not in the saved
			// underscore-separated list, and sums their amounts.
			List<Enums.Nation> nations = DataManager.Instance.GetAvailableTeams(true);
			string[] purchasedInChar = PlayerPrefs.GetString("S@vedPl@yersL!$t", string.Empty).Split('_');
			List<string> test = new List<string>(purchasedInChar);

			foreach(Enums.Nation nation in nations)
			{
				List<int> availableplayeridList = DataManager.Instance.GetPlayerIDsInTeam(nation,false);
				Dictionary<int, DataManager.PlayerData> availablePlayersInTeam = DataManager.Instance.GetPlayersData(availableplayeridList, false);
				foreach(var _playerInfo in availablePlayersInTeam)
				{
					if(_playerInfo.Value.condition == DataManager.PlayerCondition.BUY || _playerInfo.Value.condition == DataManager.PlayerCondition.VIDEO)
					{
						if(!test.Contains(""+_playerInfo.Key))
						{
							noOfPlayers++;
							discountPrice+=_playerInfo.Value.amount;
						}

					}
				}
			}
		}else
		{
			// A name containing TITAN is priced from bat entries; any other name is priced from
			// ball entries.
			Enums.StoreITemType _itemType = packName.ToUpper().Contains("TITAN") ? StoreITemType.BAT:StoreITemType.BALL;
			for(int i=0;i<GameManager.Instance.StoreInfo.Count;i++)
			{
				DataManager.StoreData data = SingleTon<DataManager>.Instance.GetStoreData(i);
				// Each store-data entry of that type that is not yet purchased adds its coin cost.
				if(data.ItemType == _itemType && !SingleTon<StoreManager>.Instance.IsAlreadyPurchased(i, true))
				{
					noOfPlayers++;
					discountPrice+=data.CoinCost;
				}
			}
		}
		// For example, when a single item costing 250 is left, 250 is returned without a discount.
		if(noOfPlayers == 1 &&  discountPrice > 0)
		{
			return discountPrice;
		}else if(discountPrice > 0)
		{
			// For example, items costing 100, 200 and 300 sum to 600; 600 × 15 / 100 = 90, so 510
			// is returned. The cast truncates, so a sum of 333 loses 49 and becomes 284.
			discountPrice -= (int)(discountPrice*(15f)/100f);
			if(discountPrice < 0)
			{
				discountPrice = 0;
			}
		}

		// When nothing is left to buy, the sum stays 0 and 0 is returned.
		return discountPrice;
	}
	/// <summary>
	/// Recomputes the displayed price of packs whose name contains TITAN, GOLDEN or CUSTOM; other
	/// pack items keep their price.
	/// </summary>
	public void UpdatePacksPrices()
	{
		List<GameObject> packItems = _storeItemsList[Enums.StoreITemType.PACKS];
		foreach(GameObject item in packItems)
		{
			StoreItemID itemInfo = item.GetComponent<StoreItemID>();
			if(itemInfo.itemName.Contains("TITAN") || itemInfo.itemName.Contains("GOLDEN") || itemInfo.itemName.Contains("CUSTOM"))
			{	
				itemInfo.SetPrice(GetPriceForPack(itemInfo.itemName));
			}
		}
	}

    /// <summary>
    /// This method is to refresh the purchase status of inapp items after restoring and buying
    /// </summary>
    public void RefreshInappItemsAfterPurchase()
    {
        RefreshItemPurchaseStatus(StoreITemType.TOURNAMENTS);
        RefreshItemPurchaseStatus(StoreITemType.SPECIALSHOTS);
        RefreshItemPurchaseStatus(StoreITemType.REVIVES);
        RefreshMainStoreItems();
    }

    /// <summary>
    /// Change the active status of Cash Items in Main Store
    /// </summary>
    private void RefreshMainStoreItems()
    {
        // Each owned cash item is found by name under the cash panel, made non-clickable and
        // tagged; nothing here re-enables an item.
        GameObject item = null;
        if (StoreManager.Instance.IsAlreadyPurchased(StoreManager.StoreItems.CoinsDoubler))
        {
            item = GlobalHelper.FindChildGameObject(_mainstoreTogglePanels[0].transform, "CoinsDoubler", true);
            item.GetComponent<Button>().interactable = false;
            GlobalHelper.FindChildGameObject(item.transform, "PurchasedTag", true).SetActive(true);
        }
        if (StoreManager.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode))
        {
            item = GlobalHelper.FindChildGameObject(_mainstoreTogglePanels[0].transform, "OfflineMode", true);
            item.GetComponent<Button>().interactable = false;
            GlobalHelper.FindChildGameObject(item.transform, "PurchasedTag", true).SetActive(true);
        }
        if (StoreManager.Instance.IsAlreadyPurchased(StoreManager.StoreItems.BuyEntireStore))
        {
            item = GlobalHelper.FindChildGameObject(_mainstoreTogglePanels[0].transform, "BuyTheStore", true);
            item.GetComponent<Button>().interactable = false;
            GlobalHelper.FindChildGameObject(item.transform, "PurchasedTag", true).SetActive(true);
        }
    }

    /// <summary>
    /// This method is to refresh the purchase status of inapp items after restoring and buying
    /// </summary>
    private void RefreshItemPurchaseStatus(StoreITemType itemType)
    {
        // Maps the category to the child list that holds its buttons and passes those buttons on;
        // any other category logs and passes null, which SetPriceFromServer rejects.
        Button[] items = null;
        string itemsParentStr = string.Empty;
        switch (itemType)
        {
            case StoreITemType.TOURNAMENTS:
                itemsParentStr = "Tournaments_Items_list";
                break;
            case StoreITemType.SPECIALSHOTS:
                itemsParentStr = "SpShots_Items_list";
                break;
            case StoreITemType.REVIVES:
                itemsParentStr = "RevivesPanel";
                break;
            default:
                Debug.Log("Store - ItemsParent not assigned for, " + itemType + " panel");
                break;
        }
        if (!string.IsNullOrEmpty(itemsParentStr))
        {
            items = GlobalHelper.FindChildGameObject(_storePanels[itemType].transform, itemsParentStr, true).GetComponentsInChildren<Button>();
        }
        SetPriceFromServer(items);
    }

    /// <summary>
    /// Writes the price label of each recognised button. An owned non-pack item gets the PURCHASED
    /// text and a disabled button; otherwise the label shows the store price and its currency code,
    /// so 0.99 and USD give "0.99 USD". Buttons with other names are skipped.
    /// </summary>
    private void SetPriceFromServer(Button[] items)
    {
        if (items == null || items.Length == 0)
        {
            Debug.Log("Store - Items passed are null/empty");
            return;
        }

        StoreManager.StoreItems itemName = StoreManager.StoreItems.None;
        bool isPack = false;
        for (int i = 0; i < items.Length; i++)
        {
            switch (items[i].name)
            {
                case "FrontFootShot":
                    itemName = StoreManager.StoreItems.FrontFootShot;
                    break;
                case "DilscoopShot":
                    itemName = StoreManager.StoreItems.DilscoopShot;
                    break;
                case "_360Shot":
                    itemName = StoreManager.StoreItems._360Shot;
                    break;
                case "SPComboPack":
                    itemName = StoreManager.StoreItems.SpecialShotsCombo;
                    break;
                case "WorldT20":
                    itemName = StoreManager.StoreItems.Tournaments_WorldT20;
                    break;
                case "AsiaCup":
                    itemName = StoreManager.StoreItems.Tournaments_AsiaCup;
                    break;
                case "TournmentComboPack":
                    itemName = StoreManager.StoreItems.Tournaments_Combo;
                    break;
				case "NOVICE":
					itemName = StoreManager.StoreItems.NovicePack;
                    isPack = true;
					break;
				case "MASTER":
					itemName = StoreManager.StoreItems.MasterPack;
                    isPack = true;
					break;
				case "LEGEND":
					itemName = StoreManager.StoreItems.LegendPack;
                    isPack = true;
					break;
                default:
                    continue;
            }

            string price = string.Empty;
			if (StoreManager.Instance.IsAlreadyPurchased(itemName) && !isPack)
            {
				price = TextUtils.Get(Locale.PURCHASED);
                items[i].interactable = false;
            }
            else
            {
                // When the table entry is null, the label is left empty and the button name is
                // logged.
                StoreManager.CoinStoreItem item = StoreManager.Instance.items[itemName];
                if (item != null)
                {
                    price = item.price + " " + item.priceCurrencyCode;
                }
                else
                {
                    Debug.Log("Store - ItemStoreInfo not found to set Price, item : " + items[i].name);
                }
            }
            GlobalHelper.FindChildGameObject(items[i].transform, "PriceValue", true).GetComponent<Text>().text = price;
        }
    }
}

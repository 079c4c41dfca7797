/*
 * Sets up one store tile. Init wires its button to the parent Store or CoinsStoreScreen, then
 * fills in name, price and icon, either from the StoreManager coin catalogue or from DataManager
 * store data. SetSprite finds sprite indices by name in the array held by the scene's Resources
 * object, and Init copies the matching sprites into the public fields. Lock, equip, new and
 * purchased markers are child objects found by name. They are switched on or off from
 * StoreManager's purchase and equip state, in Init and again in OnEnable for packs.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;
using Privador.GameConsts.Enums;

[System.Serializable]
public class StoreItemID : MonoBehaviour
{
    public int itemID;
	public StoreITemType itemType;
    public Sprite imageSprite;
    public Sprite imageSpriteBig;
    public Sprite imageSpriteBlack;

    private Sprite[] _storeItems;
    private int _itemImageID;
    private int _itemImageIDBig;
    /// <summary>
    /// Index used for the black sprite when SetSprite finds no name match.
    /// </summary>
    private int _itemImageIDBlack = 40;

    private GameObject _ResourceItem;

    private Store _storeScreen;

    public string itemName = string.Empty;
    public StoreManager.StoreItems coinItemType = StoreManager.StoreItems.None;
    /// <summary>
    /// OnEnable treats a pack with an amount at or below zero as purchased; the default leaves
    /// packs available.
    /// </summary>
    public int amount = 10000000;
    public int price;

    Image image;

    /// <summary>
    /// Order matters here: the sprite array must be loaded before SetSprite runs, and the click
    /// listener is replaced before the early return so main store tiles stay clickable. isStore
    /// chooses whether clicks go to the parent Store or to the CoinsStoreScreen above this object.
    /// </summary>
    public void Init(StoreITemType itemType, int ID, bool isStore = true)
    {
        _storeScreen = GetComponentInParent<Store>();
        _ResourceItem = GameObject.Find("Resources");
        itemID = ID;
		this.itemType = itemType;

        if (_ResourceItem.GetComponent<ResourceItems>().StoreItems.Length > 0)
        {
            _storeItems = _ResourceItem.GetComponent<ResourceItems>().StoreItems;
        }
        Button button = this.GetComponent<Button>();

        // Clearing old listeners first stops a second Init from adding a second click handler to
        // the same button.
        button.onClick.RemoveAllListeners();

        if (isStore)
            button.onClick.AddListener(delegate ()
            {
                _storeScreen.OnClick(button);
            });
        else
            button.onClick.AddListener(delegate ()
            {
                transform.GetComponentInParent<CoinsStoreScreen>().OnClick(button);
            });

        Debug.Log("Init called...");

        // Main store tiles only get the click handler; their text, sprites and markers are left as
        // authored.
        if (itemType == StoreITemType.MAINSTORE)
            return;

        Text itemNametxt = null;
        if (GlobalHelper.FindChildGameObject(button.transform, "ItemName", true) != null)
            itemNametxt = GlobalHelper.FindChildGameObject(button.transform, "ItemName", true).GetComponent<Text>();
        Text priceTxt = null;
        if (GlobalHelper.FindChildGameObject(button.transform, "Price_Data", true) != null)
            priceTxt = GlobalHelper.FindChildGameObject(button.transform, "Price_Data", true).GetComponent<Text>();
        if (GlobalHelper.FindChildGameObject(button.transform, "Store_Item_Icon", true) != null)
            image = GlobalHelper.FindChildGameObject(button.transform, "Store_Item_Icon", true).GetComponent<Image>();


        // Balls get wider image padding (20 left and right, 30 top and bottom) than other items (0
        // left and right, 10 top, 27 bottom).
        if (itemType == StoreITemType.BALL)
        {
            if (GlobalHelper.FindChildGameObject(button.transform, "Store_Item_Image", true) != null)
                GlobalHelper.FindChildGameObject(button.transform, "Store_Item_Image", true).GetComponent<HorizontalLayoutGroup>().padding = new RectOffset(20, 20, 30, 30);
        }
        else
        {
            if (GlobalHelper.FindChildGameObject(button.transform, "Store_Item_Image", true) != null)
                GlobalHelper.FindChildGameObject(button.transform, "Store_Item_Image", true).GetComponent<HorizontalLayoutGroup>().padding = new RectOffset(0, 0, 10, 27);
        }

        if (itemType == StoreITemType.COINS)
        {
            // For coin items the ID is cast to a StoreManager.StoreItems value that keys the coin
            // catalogue, and the sprite is looked up by the item's Android SKU name. This branch
            // expects the Store_Item_Icon child to exist.
            coinItemType = (StoreManager.StoreItems)ID;
            StoreManager.CoinStoreItem coin = SingleTon<StoreManager>.Instance.items[coinItemType];
            if (itemNametxt != null)
            {
                itemNametxt.text = coin.name.ToUpper();
            }
            if (priceTxt != null)
            {
                priceTxt.text = coin.price + " " + coin.priceCurrencyCode;
            }

            string PackageNAme = coin.androidSkuName;
            if (_storeItems != null && _storeItems.Length > 0)
            {
                SetSprite(PackageNAme);
                imageSprite = _storeItems[_itemImageID];
            }

            image.sprite = imageSprite;
            SetPriceValue(coinItemType, true);
        }
        else
        {
            DataManager.StoreData data = SingleTon<DataManager>.Instance.GetStoreData(ID);

            itemName = data.name.ToUpper();

            if (itemNametxt != null)
                itemNametxt.text = (itemName);

            // Items whose upper-case name contains TITAN, GOLDEN or CUSTOM take their price from
            // the parent Store when there is one; all others use the coin cost from store data. A
            // price at or below zero counts as free and is recorded as purchased straight away.
            if ((itemName.Contains("TITAN") || itemName.Contains("GOLDEN") || itemName.Contains("CUSTOM")) && _storeScreen != null)
            {
                price = _storeScreen.GetPriceForPack(data.name);
            }
            else
            {
                price = data.CoinCost;
            }

            if (price <= 0)
                SingleTon<StoreManager>.Instance.AddToPurchasedIDsList(ID);


            string priceStr = (price <= 0) ? "FREE" : ((int)data.CoinCost).ToString().ToUpper();
            // Pack tiles show the Store's pack price; other tiles show FREE when the price is zero
            // or less and the coin cost otherwise.
            if (itemType == StoreITemType.PACKS)
            {
                if (priceTxt != null)
                {
                    priceTxt.text = (_storeScreen).GetPriceForPack(data.name).ToString().ToUpper();
                }
            }
            else
            {
                if (priceTxt != null)
                    priceTxt.text = priceStr;
            }


            if (_storeItems != null && _storeItems.Length > 0)
            {
                SetSprite(data.Imagename.ToString());
                // Index 0 is treated as no match here, so the sprite at position 0 of the array is
                // never taken as the big or black image.
                if (_itemImageIDBig != 0)
                    imageSpriteBig = _storeItems[_itemImageIDBig];
                if (_itemImageIDBlack != 0)
                    imageSpriteBlack = _storeItems[_itemImageIDBlack];
                imageSprite = _storeItems[_itemImageID];
            }
            if (itemType != StoreITemType.PACKS)
            {
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(ID, false))
                {
                    if (image != null)
                        image.sprite = imageSprite;
                }
                else if (image != null)
                    image.sprite = imageSprite;
            }
            else
            {
                if (image != null)
                    image.sprite = imageSprite;
            }

            // The lock marker shows while the item is not owned. The equipped marker shows when
            // the ID equals either the equipped bat or the equipped ball ID.
            SetLock(!SingleTon<StoreManager>.Instance.IsAlreadyPurchased(ID, false), itemType);

            if (ID == SingleTon<StoreManager>.Instance.EquippedBatId || ID == SingleTon<StoreManager>.Instance.EquippedBallId)
            {
                Equip(true);
            }
            else
            {
                Equip(false);
            }
        }

        // The remove-ads coin tile hides itself once that purchase exists.
        if (coinItemType == StoreManager.StoreItems.RemoveAds && SingleTon<StoreManager>.Instance.IsRemoveAdsPurchased())
        {
            this.gameObject.SetActive(false);
        }

        SetNewLabel(SingleTon<StoreManager>.Instance.newItemsID.Contains(ID));
    }

    /// <summary>
    /// For bats and balls only, shows the full sprite when the item is owned and the black sprite
    /// otherwise, using the sprite fields that Init filled.
    /// </summary>
    public void ChangeUnlockSprite(StoreITemType _itemType, int ID)
    {
        DataManager.StoreData data = SingleTon<DataManager>.Instance.GetStoreData(ID);
        if (_itemType == StoreITemType.BAT || _itemType == StoreITemType.BALL)
        {
            SetSprite(data.Imagename.ToString());
            if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(ID, false))
            {
                image.sprite = imageSprite;
            }
            else
            {
                image.sprite = imageSpriteBlack;
            }
        }
    }

    /// <summary>
    /// Each scan keeps the last match, not the first: an exact name for the normal sprite, a name
    /// containing the "_Big" suffix for the big sprite, and any name containing the item name for
    /// the black sprite. Indices with no match keep their previous values. _storeItems must be set,
    /// and Init sets it only when the Resources array is non-empty.
    /// </summary>
    public void SetSprite(string Itemname)
    {
        string itemImage = Itemname + "_Big";
        string imageSpriteWhite = Itemname + string.Empty;
        for (int i = 0; i < _storeItems.Length; i++)
        {
            if (_storeItems[i] != null)
                if (_storeItems[i].name == Itemname)
                {
                    _itemImageID = i;
                }
        }
        for (int i = 0; i < _storeItems.Length; i++)
        {
            if (_storeItems[i] != null)
                if (_storeItems[i].name.Contains(itemImage))
                {
                    _itemImageIDBig = i;
                }
        }
        for (int i = 0; i < _storeItems.Length; i++)
        {
            if (_storeItems[i] != null)
                if (_storeItems[i].name.Contains(imageSpriteWhite))
                {
                    _itemImageIDBlack = i;
                }
        }
    }

    /// <summary>
    /// Shows or hides the Equiped child when it exists; a tile without that marker is left
    /// unchanged.
    /// </summary>
    public void Equip(bool val)
    {
        GameObject equip = GlobalHelper.FindChildGameObject(this.transform, "Equiped", true);
        if (equip)
        {
            equip.SetActive(val);
        }
    }

    public void SetLock(bool val, StoreITemType itemType)
    {
        GameObject lockObj = GlobalHelper.FindChildGameObject(this.transform, "Lock", true);
        Debug.Log("item ID:" + itemID + ",ItemName:" + itemName + "--" + val);
        if (lockObj)
        {
            lockObj.SetActive(val);
        }
    }

    public void SetNewLabel(bool val)
    {
        GameObject newObj = GlobalHelper.FindChildGameObject(this.transform, "New", true);
        Debug.Log("item ID:" + itemID + ",ItemName:" + itemName + "--" + val);
        if (newObj)
        {
            newObj.SetActive(val);
        }
    }

    /// <summary>
    /// Runs each time the tile becomes active, so a pack bought while the tile was hidden shows the
    /// purchased marker and a disabled button when it returns. Pack tiles need a child named
    /// purchased.
    /// </summary>
    void OnEnable()
    {
        if (itemType == StoreITemType.PACKS)
        {
            if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(itemID, false) ||
                amount <= 0)
            {
                GameObject PurchaseObj = GlobalHelper.FindChildGameObject(this.transform, "purchased", true);
                PurchaseObj.SetActive(true);
                GetComponent<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// Prices at zero or below show the localized FREE text; other prices show their number.
    /// </summary>
    public void SetPrice(int price)
    {
        Text priceTxt = GlobalHelper.FindChildGameObject(this.transform, "Price_Data", true).GetComponent<Text>();
        priceTxt.text = price <= 0 ? TextUtils.Get(Locale.FREE) : price.ToString().ToUpper();
    }

    void SetPriceValue(StoreManager.StoreItems packName, bool includePriceID)
    {
    }
}

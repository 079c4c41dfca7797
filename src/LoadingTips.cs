/*
 * Runs a loading screen that fills a progress bar over time and cycles through tips chosen for the
 * current game mode. Awake gathers that mode's tip strings from GameManager into _tipsToDisplay
 * and schedules ShowTip to repeat every tipDisplayDuration seconds. Each ShowTip either advertises
 * a store item not yet bought, swapping the item image and name, or shows the lion image; when no
 * store text results, it falls back to a random text tip. DisplayTip fades the old tip out and the
 * new one in through the SetAlpha coroutine, while Update advances the bar on its own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;

public class LoadingTips : MonoBehaviour
{
    public Sprite mangooseBat, hockeyBat, baseBallBat, plasticBall, crazyBall, goldenPack, titanPack, coinSprite ,customTeamSprite;

    [SerializeField]
    private List<string> _tipsToDisplay;
    private Text _tipText;
    private bool _isInitialTip;
    public GameObject TeamOBJ;
    public Sprite lionImage;
    public List<Sprite> storeItemsForTips;
    private Text loadingItemName;
    private Image loadingItemImage;
    /// <summary>
    /// Seconds between ShowTip calls, used as the InvokeRepeating interval.
    /// </summary>
    public float tipDisplayDuration = 4.0f;


    public Image _fillImg;
    public Text _fillPercentage;
    private float _percentage;
    private float temp;

    private void Awake()
    {
        _tipText = GlobalHelper.FindChildGameObject(transform, "TipsTxt", true).GetComponent<Text>();
        // Tips are set up only when GameManager exists and at least one of the English or Hindi
        // tip dictionaries has entries; otherwise no tip is ever scheduled.
        if (SingleTon<GameManager>.Instance)
        {
            if(SingleTon<GameManager>.Instance.loadingTips != null && SingleTon<GameManager>.Instance.loadingTips.Count > 0 ||
                SingleTon<GameManager>.Instance.hindiLoadingTips != null && SingleTon<GameManager>.Instance.hindiLoadingTips.Count > 0)
            {
                SetCurrentModeTips();
            }
        }

        if (PrivadorAnalytics.GetInstance())
        {
            PrivadorAnalytics.GetInstance().LogEvent("GalroTroU: Animated Logo in Loading Screen");
        }

        // Lets the first tip appear without the fade-out step in DisplayTip.
        _isInitialTip = true;

        // ShowTip uses these two lookups, and it first runs 0.1 s after SetCurrentModeTips
        // schedules it, so finding them after that call still completes in time.
        loadingItemImage = GlobalHelper.FindChildGameObject(transform, "ItemImage", true).GetComponent<Image>();
        loadingItemName = GlobalHelper.FindChildGameObject(transform, "ItemName", true).GetComponent<Text>();
    }

    void ShowTip()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        string txtToShow = string.Empty;
        // Random.Range with int bounds excludes the upper one, so this is 0 or 1, giving even odds
        // of trying a store-item tip.
        int randomTipShow = UnityEngine.Random.Range(0, 2);
        if (randomTipShow == 0)
        {
            txtToShow = EnableStoreItemTips();
        }
        else
        {
            loadingItemImage.sprite = lionImage;
            loadingItemName.gameObject.SetActive(false);
        }

        // An empty string means the lion branch was taken or the store branch gave no text (item
        // already bought, or an index without a case); a random tip from the list is used instead.
        if (string.IsNullOrEmpty(txtToShow))
        {
            int idx = UnityEngine.Random.Range(0, _tipsToDisplay.Count);
            txtToShow = _tipsToDisplay[idx];
        }

        StartCoroutine("DisplayTip", txtToShow);
    }

    /// <summary>
    /// Later tips first fade to alpha 0.1 over 0.3 s before the text is swapped; every tip then
    /// fades up to full over 1.5 s.
    /// </summary>
    IEnumerator DisplayTip(string text)
    {
        if (!_isInitialTip)
        {
            yield return StartCoroutine(SetAlpha(0.1f, 0.3f));
        }

        if (SingleTon<GameManager>.Instance.GameTextLanguage == Enums.Language.English)
        {
            // English tips are shown in upper case; other languages keep their casing.
            text = text.ToUpper();
        }
        _tipText.text = text;

        yield return StartCoroutine(SetAlpha(1.0f, 1.5f));

        _isInitialTip = false;
    }

    IEnumerator SetAlpha(float a, float duration)
    {
        if (_tipText == null)
        {
            yield return null;
        }

        var t = 0.0f;
        // Turns the duration into a per-second rate, treating zero or negative durations as one
        // second; a 1.5 s duration gives a rate of about 0.667, so t reaches 1 after about 1.5 s
        // of frames.
        var rate = 1.0f / (duration <= 0 ? 1.0f : duration);
        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            var c = _tipText.color;
            // Each frame lerps from the current alpha, not the starting one, with a growing t, so
            // the change starts fast and eases toward the target.
            c.a = Mathf.Lerp(c.a, a, t);
            _tipText.color = c;
            yield return null;
        }

        // Sets the exact target alpha once the loop ends, because the per-frame lerp can stop
        // short of it.
        _tipText.color = new Color(_tipText.color.r, _tipText.color.g, _tipText.color.b, a);
    }

    private void SetCurrentModeTips()
    {
        // The mode's own group is added first and Common last; modes without a case here get only
        // Common tips.
        switch (SingleTon<GameManager>.Instance.GameMode)
        {
            case Enums.GameMode.Challenge:
            case Enums.GameMode.DailyChallenge:
            if (SingleTon<ChallengeManager>.Instance.currentChallenge.IsBattingChallenge())
            {
                AddTipsToShow(Enums.LoadingTipType.BattingChallenge);
            }
            else
            {
                AddTipsToShow(Enums.LoadingTipType.BowlingChallenge);
            }
            break;
            case Enums.GameMode.Exibition:
            AddTipsToShow(Enums.LoadingTipType.Exhibition);
            break;
            case Enums.GameMode.MultiPlayerChallenge:
            AddTipsToShow(Enums.LoadingTipType.Multiplayer);
            break;
            case Enums.GameMode.Tournament:
            AddTipsToShow(Enums.LoadingTipType.Tournament);
            break;
            case Enums.GameMode.WicketKeeping:
            AddTipsToShow(Enums.LoadingTipType.Keeper);
            break;
            case Enums.GameMode.DragRace:
            AddTipsToShow(Enums.LoadingTipType.Bike);
            break;
        }
        AddTipsToShow(Enums.LoadingTipType.Common);

        // Repeating starts only when there is a tip Text and at least one tip, so the random index
        // in ShowTip has a non-empty list to draw from.
        if(_tipText && _tipsToDisplay.Count > 0)
        {
            _tipText.transform.parent.gameObject.SetActive(true);
            InvokeRepeating("ShowTip", 0.1f, tipDisplayDuration);
        }
    }

    private void AddTipsToShow(Enums.LoadingTipType type)
    {
        if(_tipsToDisplay == null)
        {
            _tipsToDisplay = new List<string>();
        }

        // The key is checked in the English dictionary even when the Hindi one is read, so a type
        // present only in the Hindi dictionary is skipped. Tips are appended, so a second call for
        // the same type adds duplicates.
        if (SingleTon<GameManager>.Instance.loadingTips.ContainsKey(type))
        {
            if (SingleTon<GameManager>.Instance.GameTextLanguage == Enums.Language.Hindi)
            {
                _tipsToDisplay.AddRange(SingleTon<GameManager>.Instance.hindiLoadingTips[type]);
            }
            else
            {
                _tipsToDisplay.AddRange(SingleTon<GameManager>.Instance.loadingTips[type]);
            }
        }
    }

    // Update is called once per frame
    void Update () {
        // The bar advances by 0.05 of a full fill per second; _percentage holds only this frame's
        // step, not a running total.
        if(_fillImg != null && _fillPercentage != null && _percentage < 98.95f)
        {
            _percentage = 0.05f * Time.deltaTime;
            _fillImg.fillAmount += _percentage;
            temp += _percentage;
            // The shown figure is the summed fill times 390, and it updates only while below 98;
            // after 2 s, for example, temp is 0.1 and the text reads 39%, and from about 5 s on
            // the text keeps its last value.
            if(temp*390 < 98.0f)
                _fillPercentage.text = Mathf.RoundToInt(temp*390).ToString() + "%";
        }
	}

    private string EnableStoreItemTips()
    {
        string descriptionText = string.Empty;
        string displayItemName = string.Empty;
        bool isAlreadyPurchased = false;

        // The index spans the whole sprite list, but only 0 to 3 have a case; a larger index
        // leaves the text empty, so the caller falls back to a plain tip while the image still
        // shows that index's sprite.
        int itemIdx = UnityEngine.Random.Range(0, storeItemsForTips.Count);
        switch (itemIdx)
        {
            case 0:
            if (!SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.CoinsDoubler))
            {
                // The localized tip text is formatted with the item's store price.
                descriptionText = TextUtils.Get(Locale.SL_TIP_COINS,SingleTon<StoreManager>.Instance.items[StoreManager.StoreItems.CoinsDoubler].price);
                displayItemName = "COINS DOUBLER";
            }
            else
            {
                isAlreadyPurchased = true;
            }
            break;
            case 1:
            if (!SingleTon<StoreManager>.Instance.IsRemoveAdsPurchased())
            {
                descriptionText = SingleTon<StoreSrilankaItemsDescription>.Instance.descriptionText[StoreManager.StoreItems.RemoveAds];
                displayItemName = "REMOVE ADS";
            }
            else
            {
                isAlreadyPurchased = true;
            }
            break;
            case 2:
            if (!SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.BuyEntireStore))
            {
                descriptionText = TextUtils.Get(Locale.SL_TIP_STORE, SingleTon<StoreManager>.Instance.items[StoreManager.StoreItems.BuyEntireStore].price);
                displayItemName = "BUY STORE";
            }
            else {
                isAlreadyPurchased = true;
            }
            break;
            case 3:
            if (!SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode))
            {
                descriptionText = TextUtils.Get(Locale.SL_TIP_STORE, SingleTon<StoreManager>.Instance.items[StoreManager.StoreItems.OfflineMode].price);
                displayItemName = "PLAY OFFLINE";
            }
            else
            {
                isAlreadyPurchased = true;
            }
            break;
        }

        // An item already bought shows the lion image with no name and returns empty text, which
        // makes ShowTip pick a plain tip.
        if (isAlreadyPurchased)
        {
            loadingItemImage.sprite = lionImage;
            loadingItemName.text = string.Empty;
            descriptionText = string.Empty;
        }
        else
        {
            loadingItemImage.sprite = storeItemsForTips[itemIdx];
            loadingItemName.text = displayItemName;
        }
        return descriptionText;
    }
}

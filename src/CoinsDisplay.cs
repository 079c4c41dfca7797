/*
 * Shows the player's coin balance and animates it toward StoreManager's value whenever the two
 * differ. Update compares the last settled total with the store and calls UpdateCoins, which
 * derives a step from the gap and runs TickValue to count the text one frame at a time. The static
 * _isCoinsUpdating flag lets only one count run across all CoinsDisplay instances, and _ownsTick
 * marks the instance holding it. Clicking the display opens the store on its coins section.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;

public class CoinsDisplay : MonoBehaviour
{
    #region --singleton--

    private static CoinsDisplay _instance = null;
    public static CoinsDisplay Instance { get { return _instance; } }

    #endregion

    private Image _coinsBGImage;
    private Text _coinsText;
    /// <summary>
    /// Last total a count finished on; it starts at 0, so the first Update starts a count from the
    /// text Awake set, and that count ends at once when the text already matches.
    /// </summary>
    private int _totalCoins;
    private static bool _isCoinsUpdating;
    private bool _ownsTick;

    void Awake()
    {
        _instance = this;
        _coinsBGImage = GetComponent<Image>();
        _coinsText = GetComponentInChildren<Text>();
        if (_coinsText)
        {
            _coinsText.text = StoreManager.Instance.GetCoins().ToString();
        }
        
        Button b = gameObject.GetComponent<Button>();
        if (b != null)
        {
            b.onClick.AddListener(() =>
            {
                GameManager.Instance.whatToShowOnStoreScreen = "Coins";
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.StoreSrilanka, true);
            });
        }
    }

    private void OnEnable()
    {
        if (_coinsText)
        {
            _coinsText.text = StoreManager.Instance.GetCoins().ToString();
        }
        
    }

    private void OnDisable()
    {
        // Deactivation stops the tick coroutine, so release the flag it held.
        if (_ownsTick)
        {
            _ownsTick = false;
            _isCoinsUpdating = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (gameObject.activeSelf)
        {
            if (_totalCoins != StoreManager.Instance.GetCoins())
            {
                if (!_isCoinsUpdating)
                {
                    _isCoinsUpdating = true;
                    UpdateCoins(StoreManager.Instance.GetCoins());
                }
            }
        }
    }

    public void EnableCoinDisplay(bool val)
    {
    }

    public  void UpdateCoins(int coins)
    {
        if (_coinsText == null)
            return;
        // The text must hold a plain integer, which TickValue keeps true by writing whole numbers.
        int curCoins = System.Convert.ToInt32(_coinsText.text);
        // The step is 1% of the gap, made positive and at least 1: going from 250 to 1250 steps by
        // 10 over about 100 frames, while 1000 to 1030 steps by 1.
        float delta = (coins - curCoins) * 0.01f;
        delta *= delta < 0 ? -1 : 1;
        if (delta < 1)
            delta = 1;
        if (gameObject.activeInHierarchy)
        {
            _ownsTick = true;
            StartCoroutine(TickValue(curCoins, coins, _coinsText, delta));
        }
    }


    public  IEnumerator TickValue(int currentVal, int targetVal, Text textElement, float delta)
    {

        while (currentVal != targetVal)
        {
            // MoveTowards stops at the target and flooring keeps the value whole, so the loop ends
            // exactly on targetVal.
            currentVal = Mathf.FloorToInt(Mathf.MoveTowards(currentVal, targetVal, delta));
            if (textElement.IsActive())
                textElement.text = currentVal.ToString("0");
            yield return null;
        }
        currentVal = targetVal;
        textElement.text = currentVal.ToString("0");
        _totalCoins = targetVal;
        _ownsTick = false;
        _isCoinsUpdating = false;
    }
}

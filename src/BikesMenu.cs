using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;

/// <summary>
/// The drag race's bike panel in the main menu. It holds one BikeLock per bike (objects named
/// "Bike_1".."Bike_5"): clicking one picks it, a locked one can be bought with coins, and the
/// picked bike and the career race for the player's rank are saved for the race scene, which
/// the menu's "BikePlay" button loads. The race art comes as an asset bundle, fetched on demand.
/// </summary>
public class BikesMenu : MonoBehaviour
{
    public string bundleLink;
    public int bundleVersion;

    private BikeLock[] _bikes = new BikeLock[0];
    private int _selected;

    private GameObject _playButton;
    private GameObject _buyButton;
    private GameObject _downloadButton;

    public int SelectedIndex
    {
        get { return _selected; }
    }

    void Start()
    {
        _playButton = GlobalHelper.FindChildGameObject(transform, "BikePlay", true);
        _buyButton = GlobalHelper.FindChildGameObject(transform, "BikeBuy", true);
        _downloadButton = GlobalHelper.FindChildGameObject(transform, "DownloadDragRaceBundle", true);

        _bikes = GetComponentsInChildren<BikeLock>(true);
        foreach (BikeLock bike in _bikes)
        {
            int index = BikeIndex(bike);
            Button button = bike.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(() => {
                    SelectBike(index);
                });
            }
        }

        // The saved bike ("bikeN") is picked again; with none saved the first bike is.
        string saved = SaveManager.GetString("currBike", "bike1");
        int savedIndex;
        if (!int.TryParse(saved.Replace("bike", string.Empty), out savedIndex) || !IsBikeUnlocked(savedIndex - 1))
        {
            savedIndex = 1;
        }
        SelectBike(savedIndex - 1);
    }

    /// <summary>
    /// Shows the bike at this 0-based index. An unlocked bike becomes the one raced.
    /// </summary>
    public void SelectBike(int index)
    {
        _selected = index;
        if (IsBikeUnlocked(index))
        {
            PrepareRace();
        }
        RefreshButtons();
    }

    public void BuyBike()
    {
        BikeLock bike = GetBike(_selected);
        if (bike == null || IsBikeUnlocked(_selected))
        {
            return;
        }
        if (SingleTon<StoreManager>.Instance.HasEnoughCoins(bike.price))
        {
            SingleTon<StoreManager>.Instance.AddCoins(-bike.price);
            bike.Unlock();
            SelectBike(_selected);
        }
        else if (UIPopUpManager.Instance != null)
        {
            UIPopUpManager.Instance.ShowPopup("NOT ENOUGH COINS TO BUY THIS BIKE");
        }
    }

    public void StartDownloadingBundle()
    {
        if (IsBundleDownloaded())
        {
            RefreshButtons();
            return;
        }
        SingleTon<Privador.GameManager>.Instance.DownloadAssetBundle(bundleLink, bundleVersion, GameConsts.Prefs.dragRaceAssetBundleURL, OnDownloadingBundle);
    }

    void OnDownloadingBundle(string key, string prefValue, float progress)
    {
        if (progress >= 1f)
        {
            SaveManager.SetString(key, prefValue);
            SingleTon<Privador.GameManager>.Instance.IsBikeModeDownloaded = true;
            RefreshButtons();
        }
    }

    /// <summary>
    /// The race scene reads these: the bike, career mode, and the career race of the player's
    /// rank (rank 10, the start, races race1; each win lowers the rank and opens the next race).
    /// </summary>
    void PrepareRace()
    {
        int rank = SaveManager.GetInt(GameConsts.Prefs.dragRaceRank, 10);
        PlayerPrefs.SetString("currBike", "bike" + (_selected + 1));
        PlayerPrefs.SetString("raceMode", "career");
        PlayerPrefs.SetString("stageNum", "stage1");
        PlayerPrefs.SetString("raceNum", "race" + (11 - rank));
        PlayerPrefs.Save();
    }

    bool IsBundleDownloaded()
    {
        return string.IsNullOrEmpty(bundleLink) || SaveManager.HasKey(GameConsts.Prefs.dragRaceAssetBundleURL) || SingleTon<Privador.GameManager>.Instance.IsBikeModeDownloaded;
    }

    void RefreshButtons()
    {
        bool unlocked = IsBikeUnlocked(_selected);
        bool downloaded = IsBundleDownloaded();
        if (_playButton != null)
        {
            _playButton.SetActive(unlocked && downloaded);
        }
        if (_buyButton != null)
        {
            _buyButton.SetActive(!unlocked);
        }
        if (_downloadButton != null)
        {
            _downloadButton.SetActive(unlocked && !downloaded);
        }
    }

    /// <summary>
    /// Read from the save the way BikeLock keeps it ("1_0_0_0_0"), so it holds before the locks'
    /// own Start has run.
    /// </summary>
    bool IsBikeUnlocked(int index)
    {
        string[] data = SaveManager.GetString(GameConsts.Prefs.bikesUnlocked, "1_0_0_0_0").Split('_');
        return index >= 0 && index < data.Length && data[index].Contains("1");
    }

    BikeLock GetBike(int index)
    {
        foreach (BikeLock bike in _bikes)
        {
            if (BikeIndex(bike) == index)
            {
                return bike;
            }
        }
        return null;
    }

    int BikeIndex(BikeLock bike)
    {
        return System.Convert.ToInt16(bike.gameObject.name.Split('_')[1]) - 1;
    }
}

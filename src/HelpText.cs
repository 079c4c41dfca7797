/*
 * Shows in-match help: a text panel, a tap-to-continue prompt, a waiting message, and a
 * batting-controls image that pauses the game until the next press. The last instance to run Awake
 * becomes the static Instance. ShowBattingHelp picks the image for the control type and calls
 * EnableImage, which sets the time scale to zero and hides the HUD controls. Update then closes
 * the image on a press, restoring the time scale and both control sets.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;

public class HelpText : MonoBehaviour
{
    public Sprite analogHelpImg;
    public Sprite swipeHelpImg;

    private GameObject _helpObj;
    private Text _helpText;

    private GameObject _battingHelp;
    private Image _battingHelpImg;

    GameObject _analogTextSetup, _swipeTextSetup;
    private GameObject _tapToContinue;
    private GameObject _waitingText;
    private static HelpText _instance = null;

    public static HelpText Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        _helpObj = GlobalHelper.FindChildGameObject(transform, "HelpBG", true);
        _battingHelp = GlobalHelper.FindChildGameObject(transform, "BattingHelpBG", true);
        _battingHelpImg = GlobalHelper.FindChildGameObject(transform, "HelpImg", true).GetComponent<Image>();
        _analogTextSetup = GlobalHelper.FindChildGameObject(transform, "AnalogTextSetup", true);
        _swipeTextSetup = GlobalHelper.FindChildGameObject(transform, "SwipeTextSetup", true);
        _tapToContinue = GlobalHelper.FindChildGameObject(transform, "TapToContinue", true);
        _waitingText = GlobalHelper.FindChildGameObject(transform, "waitingText", true);
     

        _helpText = _helpObj.GetComponentInChildren<Text>();
        // Starting with an empty string hides both the help panel and the tap prompt.
        ShowText(string.Empty);
    }

    void Update()
    {
        // Update still runs while the time scale is zero, so this press check is what resumes the
        // game after EnableImage pauses it.
        if (Input.GetMouseButtonDown(0))
        {
            if (_battingHelp.activeSelf)
            {
                _battingHelp.SetActive(false);
                // Restores normal speed; the value is always 1, whatever it was before the pause.
                Time.timeScale = 1;

                if (_analogTextSetup)
                {
                    _analogTextSetup.SetActive(false);
                }
                if (_swipeTextSetup)
                {
                    _swipeTextSetup.SetActive(false);
                }
                if (HUD.Instance)
                {
                    HUD.Instance.ShowControl(HUD.ControlType.BattingControls, true);
                    HUD.Instance.ShowControl(HUD.ControlType.BowlingControls, true);
                }
            }
        }
    }

    public void EnableHelp(bool val)
    {
        if (_helpObj)
        {
            _helpObj.SetActive(val);
        }
    }

    public void EnableWaitingText(bool isVisible)
    {
        if (_waitingText != null)
        {
            _waitingText.SetActive(isVisible);
        }
    }

    /// <summary>
    /// There are three outcomes: an empty or null text hides both; with the tap flag only the
    /// prompt shows and the text is not written; otherwise the panel shows with the text.
    /// </summary>
    public void ShowText(string text, bool enableTapToContinue = false)
    {
        if (string.IsNullOrEmpty(text))
        {
            _tapToContinue.SetActive(false);
            EnableHelp(false);
        }
        else
        {
            if (enableTapToContinue)
            {
                _tapToContinue.SetActive(true);
                EnableHelp(false);
            }
            else
            {
                _tapToContinue.SetActive(false);
                EnableHelp(true);
                if (_helpText)
                {
                    _helpText.text = text; 
                }
            }
        }
    }

    public void ShowBattingHelp(GameConsts.Enums.BattingControlsType controlType)
    {
        if (controlType == GameConsts.Enums.BattingControlsType.Tap)
        {
            EnableImage(analogHelpImg);
            if (_analogTextSetup)
            {
                _analogTextSetup.SetActive(true);
            }
            // The control name is appended to the tutorial info on every call, so two calls add it
            // twice.
            GameManager.Instance.tutorialDisplayInfo += "Analog";
        }
        else if (controlType == GameConsts.Enums.BattingControlsType.Swipe)
        {
            EnableImage(swipeHelpImg);
            if (_swipeTextSetup)
            {
                _swipeTextSetup.SetActive(true);
            }
            GameManager.Instance.tutorialDisplayInfo += "Swipe";

        }
    }

    void EnableImage(Sprite sprite)
    {
        // Pausing here and hiding both control sets leaves only the image in play; the next press
        // in Update undoes all three.
        Time.timeScale = 0;
        HUD.Instance.ShowControl(HUD.ControlType.BattingControls, false);
        HUD.Instance.ShowControl(HUD.ControlType.BowlingControls, false);
        _battingHelp.SetActive(true);
        if (sprite)
        {
            _battingHelpImg.sprite = sprite;
        }
    }
}

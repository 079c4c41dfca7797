/*
 * Animates and annotates the batting HUD for tutorials. It slides the Setup panel between its
 * resting layout and a centred highlight, fades this object's background Image, places a help-text
 * box and points an arrow for a swipe direction. The resting pivot and position are captured in
 * Awake, HUDController overwrites them after re-arrangement, and the move coroutine reads them
 * when returning. A busy flag blocks new moves while one runs; ResetAll clears it after stopping
 * the coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;

public class HUDControllerTutorial : MonoBehaviour
{
    RectTransform _completeSetup;
    /// <summary>
    /// True from the first line of MoveSetupToCenter until it snaps to its target.
    /// </summary>
    bool _isSetupMoving;
    Text _helpTxt;
    Image _tapArea;
    Vector2 _initialSetupPivot = Vector2.zero;
    Vector3 _iniSetupPosition = Vector3.zero;
    public Vector2 InitialSetupPivot
    {
        get { return _initialSetupPivot; }
        set
        {
            _initialSetupPivot = value;
        }
    }
    public Vector3 IniSetupPosition
    {
        get { return _iniSetupPosition; }
        set
        {
            _iniSetupPosition = value;
        }
    }
    #region Unity Methods
    void Awake()
    {
        Init();
    }

    void Update()
    {
    }

    #endregion
    #region Public Methods
    public void HighlightSetup(bool val)
    {
        // A request made while a move is running is dropped, not queued.
        if (!_isSetupMoving)
        {
            // Starting by name lets ResetAll stop the coroutine with the same string.
            StartCoroutine("MoveSetupToCenter", val);
        }
    }
    /// <summary>
    /// Background alpha is 0.8 when showing and 0 when hiding. isTop anchors the text box
    /// top-centre 20 units down; otherwise it sits bottom-centre 20 units up. The text is replaced
    /// only when showing, and nothing happens if no "HelpTxt" child was found.
    /// </summary>
    public void ShowText(bool val, string txt = "", bool isTop = false)
    {
        if (_helpTxt)
        {
            GlobalHelper.SetAlpha(GetComponent<Image>(), val ? 0.8f : 0.0f);
            if (val)
            {
                RectTransform location = _helpTxt.transform.parent.GetComponent<RectTransform>();
                location.GetComponent<Image>().enabled = val;
                location.pivot = location.anchorMax = location.anchorMin = new Vector2(0.5f, isTop ? 1f : 0f);
                location.anchoredPosition3D = new Vector3(0f, isTop ? -20f : 20f, 0f);
                _helpTxt.text = txt;
            }
            _helpTxt.transform.parent.gameObject.SetActive(val);
        }
    }
    public void ResetAll()
    {
            // Stopping the coroutine leaves _isSetupMoving true, so it is cleared here to let
            // HighlightSetup(false) below move the panel home.
            StopCoroutine("MoveSetupToCenter");
            _isSetupMoving = false;
        HighlightSetup(false);
        ShowText(false);
    }
    /// <summary>
    /// Shows the tap area and hides the Setup panel, or the reverse. When shown, the area spans the
    /// canvas's full width and half its height, in the top half for a lofted shot and the bottom
    /// half otherwise; a 1920x1080 canvas gives 1920x540.
    /// </summary>
    public void HighlightTapArea(bool val, bool isLoft)
    {
        if (_tapArea)
        {
            _tapArea.gameObject.SetActive(val);
            if (HUD.Instance.HudController.CompleteSetup.gameObject != null)
            {
                HUD.Instance.HudController.CompleteSetup.gameObject.SetActive(!val);
            }
            if (val)
            {
                Vector2 sizeDelta = GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta;
                _tapArea.rectTransform.pivot = _tapArea.rectTransform.anchorMax = _tapArea.rectTransform.anchorMin = isLoft ? new Vector2(0.5f, 1f) : new Vector2(0.5f, 0f);
                _tapArea.rectTransform.sizeDelta = new Vector2(sizeDelta.x, sizeDelta.y / 2f);
            }
        }
    }
    #endregion


    #region Private Methods
    void Init()
    {
        _completeSetup = GlobalHelper.FindChildGameObject(transform, "Setup", true).GetComponent<RectTransform>();
        _helpTxt = GlobalHelper.FindChildGameObject(transform, "HelpTxt", true).GetComponent<Text>();
        _tapArea = GlobalHelper.FindChildGameObject(transform, "TapArea", true).GetComponent<Image>();
        InitialSetupPivot = _completeSetup.pivot;
        IniSetupPosition = _completeSetup.anchoredPosition;
    }

    /// <summary>
    /// t grows by five times the unscaled frame time, so the move finishes in about 0.2 seconds
    /// even while timeScale is zero; at 60 fps that is about 12 frames. Each step lerps from the
    /// current value rather than the start, so motion eases out. The lines after the loop snap
    /// exactly to the target.
    /// </summary>
    IEnumerator MoveSetupToCenter(bool val)
    {
        _isSetupMoving = true;
        // Centring targets pivot (0.5,0.5) at 70 units up; returning targets the stored resting
        // layout.
        Vector2 toPivot = val ? new Vector2(0.5f, 0.5f) : InitialSetupPivot;
        Vector3 toPos = val ? new Vector3(0f, 70f, 0f) : IniSetupPosition;
        Image bgImage = GetComponent<Image>();
        // The background catches raycasts only while highlighting, so touches pass through it at
        // other times.
        bgImage.raycastTarget = val;
        float targetAlpha = val ? 0.85f : 0f;
        float t = 0;
        float rate = 5f;
        while (t < 1)
        {
            t += Time.unscaledDeltaTime * rate;
            GlobalHelper.SetAlpha(bgImage, Mathf.Lerp(bgImage.color.a, targetAlpha, t));
            _completeSetup.pivot = _completeSetup.anchorMin = _completeSetup.anchorMax = Vector2.Lerp(_completeSetup.pivot, toPivot, t);
            _completeSetup.anchoredPosition3D = Vector3.Lerp(_completeSetup.anchoredPosition3D, toPos, t);
            yield return null;
        }
        _completeSetup.pivot = _completeSetup.anchorMin = _completeSetup.anchorMax = toPivot;
        _completeSetup.anchoredPosition3D = toPos;
        _isSetupMoving = false;
    }
    #endregion

    /// <summary>
    /// Delegates to the swipe control's toggles, using the shot-type text as the key.
    /// </summary>
    public void HighlightShotType(bool val, string typeTxt = "")
    {
        HUD.Instance.HudController.SwipeControlSetup.HighlightToggles(typeTxt, val);
    }
    /// <summary>
    /// The arrow sits opposite the swipe direction. For example, Left rotates it 180 degrees at
    /// x=120, and Right rotates it 0 degrees at x=-120. Directions not listed keep the arrow's last
    /// rotation and position, while the text, background and Setup panel still change.
    /// </summary>
    public void HighLightSwipeInfo(GameConsts.Enums.SwipeDirection direction, bool val, string txtToDisplay = "")
    {
        Image bgImage = GetComponent<Image>();
        GlobalHelper.SetAlpha(bgImage, val ? 0.8f : 0.0f);

        GameObject arrow = GlobalHelper.FindChildGameObject(transform, "Arrow", true);
        GameObject arrowGrp = GlobalHelper.FindChildGameObject(transform, "ArrowGroup", true);
        RectTransform rt = arrow.GetComponent<RectTransform>();

        if (!arrow)
        {
            return;
        }
        ShowText(val, txtToDisplay);

        if (HUD.Instance.HudController.CompleteSetup.gameObject != null)
        {
            HUD.Instance.HudController.CompleteSetup.gameObject.SetActive(!val);
        }
        switch (direction)
        {
            case Enums.SwipeDirection.Left:
                arrow.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                rt.anchoredPosition3D = new Vector3(120f, 80f, 0f);
                break;
            case Enums.SwipeDirection.Right:
                arrow.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                rt.anchoredPosition3D = new Vector3(-120f, 80f, 0f);
                break;
            case Enums.SwipeDirection.DownLeft:
                arrow.transform.localEulerAngles = new Vector3(0f, 0f, -135f);
                rt.anchoredPosition3D = new Vector3(100f, 150f, 0f);
                break;
            case Enums.SwipeDirection.Up:
                arrow.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
                rt.anchoredPosition3D = new Vector3(0f, -20f, 0f);
                break;
            case Enums.SwipeDirection.Down:
                arrow.transform.localEulerAngles = new Vector3(0f, 0f, -90f);
                rt.anchoredPosition3D = new Vector3(0f, 100f, 0f);
                break;
        }
        arrow.transform.parent.gameObject.SetActive(val);
        if (arrowGrp)
        {
            arrowGrp.SetActive(val);
        }
    }
}

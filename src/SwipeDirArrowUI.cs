//--- Unity Engine ---
using UnityEngine;
using UnityEngine.UI;

//--- Privador ---
using Privador;

/// <summary>
/// Swipe arrow image that swaps between its starting sprite and highLightSprite.
/// </summary>
public class SwipeDirArrowUI : MonoBehaviour
{

    public GameConsts.Enums.SwipeDirection arrowDir;

    public Sprite highLightSprite;
    Sprite _normalSprite;
    Image _img;
    // Use this for initialization
    void Start()
    {
        _img = GetComponent<Image>();
        // The starting sprite is remembered here, so HighLight relies on Start having run.
        _normalSprite = _img.sprite;
    }

    public void HighLight(bool val)
    {
        IsHighLighted = val;
        _img.sprite = (val)? highLightSprite:_normalSprite;
    }

    /// <summary>
    /// Records the last HighLight call so callers can skip a swap that would change nothing.
    /// </summary>
    public bool IsHighLighted { get; private set; }
}

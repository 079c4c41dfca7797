/*
 * Keeps the row of dots above a CircularScroll in step with its highlighted item. Update polls the
 * scroll each frame and redraws the dots only when the highlighted item's name changes. That name
 * is parsed as an integer and used as the dot index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helper class for Controls help. controls the controls item and the dots on top of it
/// </summary>
public class ContolsHelp : MonoBehaviour
{
    public Sprite normalDotSprite;
    public Sprite highLightedDotSprite;
    private List<Image> _dots;
    private CircularScroll _circularScroll;

    private string _prevHighlightedObjName = string.Empty;
	void Awake()
    {
        _circularScroll = GetComponent<CircularScroll>();
        // Dots are taken from the "Dots" child in hierarchy order, so list order decides which dot
        // matches each index.
        _dots = new List<Image>(GlobalHelper.FindChildGameObject(transform, "Dots", true).GetComponentsInChildren<Image>());
    }


    void Update()
    {
        if (_circularScroll != null && !_circularScroll.GetHighlightedItem().name.Equals(_prevHighlightedObjName))
        {
            HighligtDot(_circularScroll.GetHighlightedItem().name);
            _prevHighlightedObjName = _circularScroll.GetHighlightedItem().name;
        }
    }


    public void HighligtDot(string objName)
    {
        int index = -1;
        // A name of "2" highlights the third dot and resets the rest. A non-numeric name leaves
        // the dots unchanged, and an out-of-range number sets every dot to normal.
        if (int.TryParse(objName, out index))
        {
            for (int i = 0; i < _dots.Count; i++)
            {
                if (i == index)
                {
                    _dots[i].sprite = highLightedDotSprite;
                }
                else
                {
                    _dots[i].sprite = normalDotSprite;
                }
            }
        }
    }
}

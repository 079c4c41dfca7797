/*
 * Lays out this object's direct child RectTransforms in a horizontal row, then scrolls them left
 * like a ticker. Awake anchors each child at its left-middle point and places it after the
 * previous one, with gapBetweenItems between them, and records where the last child starts. Update
 * then moves every child left by scrollSpeed units per frame. Any child that has fully passed the
 * left edge jumps back to that recorded start.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoScrollWidget : MonoBehaviour
{
    public RectTransform parentRectTransform;

    public float eachItemWidth;

    public float gapBetweenItems;

    private bool _canScroll;

    public float scrollSpeed = 2f;

    private List<RectTransform> _scrollElements = new List<RectTransform>();

    private Vector3 _lastElementPos = Vector3.zero;

    void Awake()
    {
        parentRectTransform = parentRectTransform == null ? GetComponent<RectTransform>() : parentRectTransform;

        if(parentRectTransform == null)
        {
            return;
        }

        float tempPosX = 0;
        RectTransform[] temp =  GetComponentsInChildren<RectTransform>();

        for (int i = 0, length = temp.Length; i < length; i++)
        {
            // GetComponentsInChildren also returns this object and deeper descendants, so only
            // direct children are kept.
            if (temp[i].GetInstanceID() == parentRectTransform.GetInstanceID() || temp[i].parent != transform)
            {
                continue;
            }

            temp[i].anchoredPosition3D = new Vector3(tempPosX, 0, 0);
            temp[i].anchorMin = temp[i].anchorMax = temp[i].pivot = new Vector2(0f, 0.5f);

            // Example: widths 100 and 80 with a gap of 10 give x positions 0 and 110.
            tempPosX += gapBetweenItems + temp[i].sizeDelta.x;

            _scrollElements.Add(temp[i]);
        }

        _lastElementPos = _scrollElements[_scrollElements.Count - 1].anchoredPosition3D;

        _canScroll = _scrollElements.Count > 0;
    }

    private void Update()
    {
        if(!_canScroll)
        {
            return;
        }

        int counter = 0;
        for(; counter < _scrollElements.Count; counter++)
        {
            _scrollElements[counter].anchoredPosition3D -= new Vector3(1f * scrollSpeed, 0, 0);

            // A child counts as gone once its x drops below minus its width plus the gap, for
            // example below -110 for a width of 100 and a gap of 10.
            if (_scrollElements[counter].anchoredPosition3D.x < -(_scrollElements[counter].sizeDelta.x + gapBetweenItems))
            {
                _scrollElements[counter].anchoredPosition3D = _lastElementPos;
            }
        }
    }
}

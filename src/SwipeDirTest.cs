//--- Unity Engine ---
using UnityEngine;

//--- System ---
using System.Collections.Generic;

//--- Privador ---
using Privador;

/// <summary>
/// Lights the child arrow matching each swipe event and unlights the rest.
/// </summary>
public class SwipeDirTest : MonoBehaviour
{
    GameConsts.Enums.SwipeDirection _prevSwipe;

    public List<SwipeDirArrowUI> swipeDirUI = new List<SwipeDirArrowUI>();

    // Use this for initialization
    void Start()
    {
        // Replaces whatever the inspector list held with the child arrows found now, then
        // subscribes to swipe events.
        swipeDirUI = new List<SwipeDirArrowUI>( GetComponentsInChildren<SwipeDirArrowUI>());
        Privador.EventManager.Instance.AddListener<Privador.InputManager.SwipeEvent>(OnSwipe);
    }

    void OnSwipe(Privador.InputManager.SwipeEvent eventInfo)
    {
        HighLight(eventInfo.swipeDirection);
    }

    /// <summary>
    /// None clears every arrow. Otherwise every arrow whose direction matches is lit and every
    /// other lit one is cleared; arrows already in the right state are left alone.
    /// </summary>
    void HighLight(GameConsts.Enums.SwipeDirection dir)
    {
        if (dir == GameConsts.Enums.SwipeDirection.None)
        {
            for (int i = 0; i < swipeDirUI.Count; i++)
            {
                SwipeDirArrowUI ui = swipeDirUI[i];
                ui.HighLight(false);
            }
        }
        else
        {
            for (int i = 0; i < swipeDirUI.Count; i++)
            {
                SwipeDirArrowUI currentUI = swipeDirUI[i];

                if (currentUI.arrowDir == dir)
                {
                    if (!currentUI.IsHighLighted)
                        currentUI.HighLight(true);
                }
                else if (currentUI.IsHighLighted && currentUI.arrowDir != dir)
                    currentUI.HighLight(false);
            }
        }
    }

    /// <summary>
    /// Removes the swipe listener, but only while an EventManager instance still exists.
    /// </summary>
    void OnDisable()
    {
        if (Privador.EventManager.Instance)
        {
            Privador.EventManager.Instance.RemoveListener<Privador.InputManager.SwipeEvent>(OnSwipe);
        }
    }
}

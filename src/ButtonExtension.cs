/*
 * Extends a Unity UI button so that each non-null graphic in buttonTransitionGraphicArray follows
 * the button's colour tint. After the base class handles enabling or a state change,
 * FadeOutGraphicElements cross-fades each graphic to the colour chosen from currentSelectionState.
 * Only the ColorTint transition is mirrored, so with any other transition type the extra graphics
 * are left as they are.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonExtension : Button
{
	public Graphic[] buttonTransitionGraphicArray;

	protected override void OnEnable()
	{
		base.OnEnable();
		FadeOutGraphicElements();
	}

	protected override void DoStateTransition(SelectionState state, bool instant)
    {
		base.DoStateTransition(state, instant);
		FadeOutGraphicElements();
	}

	private void FadeOutGraphicElements()
    {
		for (int cntr = 0; cntr < buttonTransitionGraphicArray.Length; cntr++)
		{
			if (buttonTransitionGraphicArray[cntr] == null) continue;
			switch (transition)
			{
				case Transition.ColorTint:
					// An active but non-interactable button gets disabledColor whatever its state;
					// otherwise the state decides, e.g. Pressed gives pressedColor.
					Color targetColor = (IsActive() && !IsInteractable())
						? colors.disabledColor
						: GetTargetColor();
					buttonTransitionGraphicArray[cntr].CrossFadeColor(targetColor, colors.fadeDuration, true, true);
					break;
			}
		}
	}

	private Color GetTargetColor()
	{
		// Any state not listed here falls through to white and logs an error.
		if (this.currentSelectionState == SelectionState.Normal)
			return colors.normalColor;
		else if (this.currentSelectionState == SelectionState.Highlighted)
			return colors.highlightedColor;
		else if (this.currentSelectionState == SelectionState.Pressed)
			return colors.pressedColor;
		else if (this.currentSelectionState == SelectionState.Selected)
			return colors.selectedColor;
		else if (this.currentSelectionState == SelectionState.Disabled)
			return colors.disabledColor;
		else
		{
			Debug.LogError("ButtonExtension - SelectionState not found, returning White color");
			return Color.white;
		}
	}
}

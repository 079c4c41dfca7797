/*
 * A Toggle that also shows or hides extra Graphics when its transition is Fade, syncing them on
 * Start, on OnEnable and on every value change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleExtension :  Toggle {

	public Graphic[] toggleTransitionGraphicArray;

	protected override void Start ()
	{
		base.Start ();
		FadeOutGraphicElements ();
		onValueChanged.AddListener ((val) => {
			OnValueChange(val);
		});
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		FadeOutGraphicElements ();
	}

	void OnValueChange(bool val) {
		FadeOutGraphicElements ();
	}

	void FadeOutGraphicElements() {
		for (int i = 0; i < toggleTransitionGraphicArray.Length; i++) {
			if (toggleTransitionGraphicArray [i] == null) {
				continue;
			}

			if(toggleTransition == ToggleTransition.Fade) {
				// A zero duration with ignoreTimeScale makes the alpha jump at once: 1 when on and
				// 0 when off.
				toggleTransitionGraphicArray [i].CrossFadeAlpha (isOn ? 1f : 0f, 0f, true);
			} 
		}
	}
}

/*
 * Switches the skip innings button between coin, video ad and unavailable looks, setting its icon,
 * label and interactivity. Awake applies the state set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

using Privador;
using Privador.UI;

public class SkipInningsButton : MonoBehaviour
{
	public enum ButtonState
	{
		VideoAd,
		Coins,
		NotAvailable
	}

	public Sprite coinsSprite;
	public Sprite videoSprite;

	Image _typeImage;
	Button _button;

	public ButtonState currentState = ButtonState.NotAvailable;

	private void Awake()
	{
		_typeImage = GlobalHelper.FindChildGameObject(transform, "typeImage", true).GetComponent<Image>();
		_button = GetComponent<Button>();
		SetButtonState(currentState);
	}

	public void SetButtonState(ButtonState state)
	{
		switch (state)
		{
			case ButtonState.Coins:
				if (_typeImage != null && coinsSprite != null)
					_typeImage.sprite = coinsSprite;
				if (_button)
				{
					_button.interactable = true;
					// The coin cost is read from HUD each time this state is applied.
					UIUtil.ChangeButtonText(_button, TextUtils.Get(Locale.SKIP_INNINGS) + " \n" + HUD.Instance.skipInningsCoinsCost + " " + TextUtils.Get(Locale.COINS));
				}
				break;
			case ButtonState.VideoAd:
				if (_typeImage != null && videoSprite != null)
					_typeImage.sprite = videoSprite;
				if (_button)
				{
					_button.interactable = true;
					UIUtil.ChangeButtonText(_button, TextUtils.Get(Locale.SKIP_INNINGS));
				}
				break;
			// The icon is left unchanged here; only the label and interactivity change.
			case ButtonState.NotAvailable:
				if (_button)
				{
					UIUtil.ChangeButtonText(_button, TextUtils.Get(Locale.SKIP_INNINGS) + " \n " + TextUtils.Get(Locale.NOT_AVAILBLE));
					_button.interactable = false;
				}
				break;
		}

		// currentState is updated even when _button is missing, so it follows the requested state.
		if (currentState != state)
			currentState = state;
	}
}

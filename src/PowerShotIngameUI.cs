/*
 * Sets up the in-game power shot toggle and its count label each time the panel is enabled. Awake
 * wires every child Toggle to OnValueChanged and caches the button and label. Turning the
 * PowerShot toggle on or off passes the value to InGameManager.ActivatePowerShot.
 */
using UnityEngine;
using UnityEngine.UI;

using Privador;
using Privador.GameConsts.Enums;

public class PowerShotIngameUI : MonoBehaviour
{
	GameObject _powerShotButton;

	Text _powerShotCount;

	int Normal_AnimID = Animator.StringToHash("Normal");
	int Pressed_AnimID = Animator.StringToHash("Pressed");
	int Highlight_AnimID = Animator.StringToHash("Highlight");

	private void Awake()
	{
		var toggles = GetComponentsInChildren<Toggle>(true);
		foreach(var toggle in toggles)
		{
			Toggle t = toggle;
			toggle.onValueChanged.AddListener((bool val) => OnValueChanged(t, val));
		}

		_powerShotButton = GlobalHelper.FindChildGameObject(transform, "PowerShot", true);

		GameObject powerShotCount = GlobalHelper.FindChildGameObject(transform, "PowerShotCount", true);
		if (powerShotCount != null)
			_powerShotCount = powerShotCount.GetComponent<Text>();
	}

	private void OnEnable()
	{
		// Among special modes only Dominator shows the power shot; outside special modes the
		// button's active state is left as it is.
		if (GameManager.Instance.IsSpecialMode())
		{
			if (GameManager.Instance.GameMode == GameMode.Dominator)
			{
				_powerShotButton.SetActive(true);
				_powerShotCount.gameObject.SetActive(true);
				// Resetting isOn fires onValueChanged if the toggle was on, which turns the power
				// shot off through InGameManager.
				_powerShotButton.GetComponent<Toggle>().isOn = false;
				_powerShotButton.GetComponent<Toggle>().interactable = false;

				// The toggle stays disabled during a tutorial; otherwise it is enabled only while
				// the store reports shots available.
				if(!TutorialManager.Instance.IsTutorialActive())
					_powerShotButton.GetComponent<Toggle>().interactable = StoreManager.Instance.IsPowerShotsAvailable();
				_powerShotCount.text = StoreManager.Instance.GetPowerShotsCount().ToString();
			}
			else
			{
				_powerShotButton.SetActive(false);
				_powerShotCount.gameObject.SetActive(false);
			}
		}
		else
		{
			_powerShotButton.GetComponent<Toggle>().isOn = false;
			_powerShotButton.GetComponent<Toggle>().interactable = false;

			if(!TutorialManager.Instance.IsTutorialActive())
				_powerShotButton.GetComponent<Toggle>().interactable = StoreManager.Instance.IsPowerShotsAvailable();
			_powerShotCount.text = StoreManager.Instance.GetPowerShotsCount().ToString();
		}
	}

	void OnValueChanged(Toggle t, bool val)
	{
		switch (t.name)
		{
			case "PowerShot":
				InGameManager.Instance.ActivatePowerShot(val);
				break;
		}
	}

	void SetAnimation(string trigger, Toggle t)
	{
		// Sets the trigger only when layer 0 is not already in the state of that name, so repeated
		// calls don't queue it again.
		if (!t.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(trigger))
			t.GetComponent<Animator>().SetTrigger(trigger);
	}
}

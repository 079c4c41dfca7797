/*
 * Runs the tutorial overlay, which shows an info text or a tap-shot hint and lets the panel block
 * touches only while something is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanel : MonoBehaviour
{
	/// <summary>
	/// Set to the most recently awakened panel and never cleared.
	/// </summary>
	private static TutorialPanel _instance = null;
	public static TutorialPanel Instance { get { return _instance; } }

	private Text _infoText;
	private GameObject _tapShotTutorial;
	private GameObject _tapAnimObj;

	private void Awake()
	{
		_instance = this;

		_infoText = GlobalHelper.FindChildGameObject(transform, "InfoTxt").GetComponent<Text>();
		_tapShotTutorial = GlobalHelper.FindChildGameObject(transform, "TapTutorial");
		_tapAnimObj = GlobalHelper.FindChildGameObject(_tapShotTutorial.transform, "TapTutorialAnim");
	}

	/// <summary>
	/// A null or empty string hides the text and turns off raycasts on the panel image, so taps
	/// pass through to the game.
	/// </summary>
	public void ShowText(string txt)
	{
		if (_infoText)
		{
			if (string.IsNullOrEmpty(txt))
			{
				_infoText.gameObject.SetActive(false);
                GetComponent<Image>().raycastTarget = false;
            }
			else
			{
				_infoText.text = txt;
				_infoText.gameObject.SetActive(true);
                GetComponent<Image>().raycastTarget = true;
            }
		}
	}

	/// <summary>
	/// Shows or hides the tap hint; when shown, GROUNDED shots anchor it at the bottom centre 70
	/// units up, other shots at the top centre 70 units down.
	/// </summary>
	public void ShowTapTutorial(GameMechanics.ShotType shotType, bool val)
	{
		if (_tapShotTutorial)
		{
			_tapShotTutorial.SetActive(val);
            GetComponent<Image>().raycastTarget = val;
			if (!val)
				return;
			if (_tapAnimObj)
			{
				RectTransform rect = _tapAnimObj.GetComponent<RectTransform>();
				rect.pivot = rect.anchorMax = rect.anchorMin = new Vector2(0.5f, (shotType == GameMechanics.ShotType.GROUNDED) ? 0 : 1);
				rect.anchoredPosition3D = new Vector3(0f, (shotType == GameMechanics.ShotType.GROUNDED) ? 70f : -70f, 0f);
			}
		}
	}
}

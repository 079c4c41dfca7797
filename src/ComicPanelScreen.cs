/*
 * Shows the comic panel for the current story chapter, then hands control to the next in-game or
 * mini-game screen. The image comes from the built-in sprite array when the chapter index fits in
 * it. Otherwise it comes from a downloaded asset bundle, and if neither source applies the screen
 * skips straight on. A left mouse press, the escape handler or an automatic skip on one game type
 * advances the flow, with _isNextScreenCalled stopping a second advance from the click path.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Privador;
using Privador.UI;

public class ComicPanelScreen : UIScreen
{
	public Sprite[] comicPanelImgs;

	private bool _isNextScreenCalled = false;

	private Image _comicPanelImge;
	public override void Awake()
	{
		base.Awake();
		_isNextScreenCalled = false;
		_comicPanelImge = GlobalHelper.FindChildGameObject(transform, "Image", true).GetComponent<Image>();
		// Index 0 maps to comicPanelImgs[0]. Any index past the array end falls through to the
		// downloaded bundle.
		if (StoryModeManager.Instance.StoryModeCurrentIndex <= comicPanelImgs.Length - 1 && _comicPanelImge != null)
		{
			_comicPanelImge.sprite = comicPanelImgs[StoryModeManager.Instance.StoryModeCurrentIndex];
			_comicPanelImge.GetComponentInChildren<Text>().gameObject.SetActive(false);
		}
		else if (GameManager.Instance.IsStoryComicsDownloaded)
		{
			// The saved value must have the form name_number. For example, "comics_3" loads bundle
			// "comics" at version 3. A value with no underscore or a non-numeric version throws.
			var filename = SaveManager.GetString("S@C@BundleURL", string.Empty);
			var bundleName = filename.Split('_')[0];
			var version = Convert.ToInt16(filename.Split('_')[1]);
			AssetBundle loadedAssetBundle = AssetBundleManager.getAssetBundle(bundleName, version);
			if (loadedAssetBundle != null)
			{
				// Bundle sprites are named from 1, so index 0 loads asset "1". A missing sprite
				// skips the comic.
				Sprite sprite = loadedAssetBundle.LoadAsset<Sprite>((StoryModeManager.Instance.StoryModeCurrentIndex + 1).ToString());
				if (sprite == null)
				{
					ShowNextScreen();
					return;
				}
				_comicPanelImge.sprite = sprite;
				_comicPanelImge.GetComponentInChildren<Text>().gameObject.SetActive(false);
			}
		}
		else
		{
			ShowNextScreen();
			transform.gameObject.SetActive(false);
		}
	}

	private void OnEnable()
	{
		onEscape = () =>
		{
			if (MiniGameUI.Instance)
			{
				ShowNextScreen();
			}
			else
			{
				DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
			}
		};
		if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Srilanka)
		{
			// On this game type the comic is skipped automatically after 0.03 s.
			Invoke("SkipComic", 0.03f);
		}
	}

	public override void Update()
	{
		base.Update();

		// Any left mouse press hides the screen. The flag prevents a second advance if another
		// path already moved on.
		if (UnityEngine.Input.GetKeyDown(KeyCode.Mouse0))
		{
			gameObject.SetActive(false);
			if (!_isNextScreenCalled)
			{
				ShowNextScreen();
			}
		}
	}

	void SkipComic()
	{
		ShowNextScreen();
	}

	private void ShowNextScreen()
	{
		// InGameManager takes precedence. With neither manager present, only the flag is set.
		if (InGameManager.Instance != null)
		{
			InGameManager.Instance.ShowNextInGameScreen();
		}
		else if (MiniGameUI.Instance != null)
		{
			MiniGameUI.Instance.GoToScreen(MiniGameUI.UIState.HUD);
		}

		_isNextScreenCalled = true;
	}

	public override void OnClick(Button button)
	{
		base.OnClick(button);
	}
}

/*
 * Captures the screen a few frames into this screen's life and offers the image for sharing to
 * Facebook. Update counts frames and calls TakeScreenShot once, which also reveals the FBShare
 * button. OnClick then either posts the image or logs in first, and OnFBPosted hides the button
 * after a successful post.
 */
using UnityEngine;
using UnityEngine.UI;

using Privador;
using Privador.UI;

public class PostScreenShot : UIScreen
{
	Texture2D screenshotImage;
	/// <summary>
	/// Set only by a successful post through OnFBPosted, after which further share clicks are
	/// ignored.
	/// </summary>
	bool isShared = false;
	int frameCount;

	public override void Awake()
	{
		base.Awake();
	}

	private void OnEnable()
	{
		// Escape returns to the game over screen, just as the Back button does.
		onEscape = delegate {
			UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.GameOver, true);
		};
		GlobalHelper.FindChildGameObject(transform, "ScoreText", true).GetComponent<Text>().text = TextUtils.Get(Locale.YOUR_SCORE) + " : " + GameMechanics.Instance.TScore;
	}

	private void onDisable()
	{
		onEscape = null;
	}

	public override void OnClick(UnityEngine.UI.Button button)
	{
		base.OnClick(button);
		switch (button.name)
		{
			case "Back":
				UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.GameOver, true);
				break;
			case "FBShare":
				if (!isShared)
				{
					if (MeldeLia.PrivadorFb.GetInstance())
					{
						if (MeldeLia.PrivadorFb.GetInstance().IsLoggedIn())
						{
							MeldeLia.PrivadorFb.GetInstance().PostImageData(screenshotImage, OnFBPosted);
						}
						else
						{
							MeldeLia.PrivadorFb.GetInstance().CallFBLogin(OnFBLogin);
						}
					}
				}
				break;
		}

	}

	void OnFBPosted(bool isResult)
	{
		if (isResult)
		{
			isShared = true;
			GameObject fbButton = GlobalHelper.FindChildGameObject(transform, "FBShare", true);
			if (fbButton != null)
				fbButton.SetActive(false);
		}
	}

	void OnFBLogin(bool isResult)
	{
		if (isResult)
			MeldeLia.PrivadorFb.GetInstance().PostImageData(screenshotImage, null);
	}

	void TakeScreenShot()
	{
		int width = Screen.width;
		int height = Screen.height;
		// Uses RGB24 without mipmaps. ReadPixels copies the current render target, and Apply
		// uploads the pixels so the texture can be posted.
		screenshotImage = new Texture2D(width, height, TextureFormat.RGB24, false);
		screenshotImage.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		screenshotImage.Apply();
		Rect rect = new Rect(0, 0, screenshotImage.width, screenshotImage.height);
		GlobalHelper.FindChildGameObject(transform, "FBShare", true).SetActive(true);
	}

	public override void Update()
	{
		base.Update();
		if (frameCount >= 0)
		{
			// frameCount starts at 0, so the capture runs on the fourth Update; setting it to -1
			// stops further counting.
			if (frameCount == 3)
			{
				TakeScreenShot();
				frameCount = -1;
			}
			else
			{
				frameCount++;
			}
		}
	}
}

/*
 * Fills the multiplayer exit panel according to why the match ended, and handles its two buttons.
 * OnEnable chooses the message and shows either ClaimReward or quitB. Both buttons lead to
 * EndScreen, and ClaimReward grants coins first.
 */
using UnityEngine;
using UnityEngine.UI;

using Privador;
using Privador.UI;

public class MultiplayerExitUI : UIScreen
{
	/// <summary>
	/// Coins granted by the ClaimReward button.
	/// </summary>
	int rewardAmount = 50;

	private void EndScreen()
	{
		PluginManager.AdManager.Instance.ShowInterstitial();
		// Time scale persists across scene loads, so it is reset before returning to the main
		// menu.
		Time.timeScale = 1f;

		GameManager.Instance.LoadLevel(GameConsts.Enums.Scenes.MainMenu);
	}

	/// <summary>
	/// Cases are checked in order: no connection, then opponent quit, then second innings. A win
	/// and reward are offered only in the second innings and only while the device has a
	/// connection.
	/// </summary>
	private void OnEnable()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GlobalHelper.FindChildGameObject(transform, "messageXit", true).GetComponent<Text>().text = TextUtils.Get(Locale.MP_EXIT_CONNECTION_LOST);
			GlobalHelper.FindChildGameObject(transform, "ClaimReward", true).SetActive(false);
			GlobalHelper.FindChildGameObject(transform, "quitB", true).SetActive(true);
		}
		else if (NetworkEventManager.Instance.IsOpponentQuit)
		{
			if (SessionManager.Instance != null && SessionManager.Instance.IsSecondSession())
			{
				GlobalHelper.FindChildGameObject(transform, "messageXit", true).GetComponent<Text>().text = TextUtils.Get(Locale.MP_EXIT_OPP_LEFT) + "\n" + TextUtils.Get(Locale.MP_EXIT_YOU_WON);
				GlobalHelper.FindChildGameObject(transform, "ClaimReward", true).SetActive(true);
				GlobalHelper.FindChildGameObject(transform, "quitB", true).SetActive(false);
			}
			else
			{
				GlobalHelper.FindChildGameObject(transform, "messageXit", true).GetComponent<Text>().text = TextUtils.Get(Locale.MP_EXIT_OPP_LEFT);
				GlobalHelper.FindChildGameObject(transform, "ClaimReward", true).SetActive(false);
				GlobalHelper.FindChildGameObject(transform, "quitB", true).SetActive(true);
			}
		}
		else if (SessionManager.Instance != null && SessionManager.Instance.IsSecondSession())
		{
			GlobalHelper.FindChildGameObject(transform, "messageXit", true).GetComponent<Text>().text = TextUtils.Get(Locale.MP_EXIT_NETWORK_PROBLEM) + "\n" + TextUtils.Get(Locale.MP_EXIT_YOU_WON);
			GlobalHelper.FindChildGameObject(transform, "ClaimReward", true).SetActive(true);
			GlobalHelper.FindChildGameObject(transform, "quitB", true).SetActive(false);
		}
		else
		{
			// Reached with a connection, no opponent quit and the first innings still going; it
			// shows the same opponent-left text as the quit branch.
			GlobalHelper.FindChildGameObject(transform, "messageXit", true).GetComponent<Text>().text = TextUtils.Get(Locale.MP_EXIT_OPP_LEFT);
			GlobalHelper.FindChildGameObject(transform, "ClaimReward", true).SetActive(false);
			GlobalHelper.FindChildGameObject(transform, "quitB", true).SetActive(true);
		}
	}

	public override void OnClick(Button button)
	{
		base.OnClick(button);
		// Buttons are matched by GameObject name, so these cases depend on the names in the
		// prefab.
		switch (button.name)
		{
			case "quitB":
				EndScreen();
				break;
			case "ClaimReward":
				StoreManager.Instance.AddCoins(rewardAmount,false);
				EndScreen();
				break;
		}
	}
}

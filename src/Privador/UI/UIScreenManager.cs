/*
 * A scene singleton that switches between its UIScreen children, keeps a back history in
 * _previousScreens, and maps the device Escape/back key to going back. Awake gathers every
 * UIScreen child, including inactive ones, picks a start screen and opens it through GoToScreen.
 * GoToScreen makes both screens non-interactable, closes the current one (by animation, by
 * deactivation, or by stacking the target above it) and opens the target. GoBack and the back key
 * walk the history list, which holds no duplicate IDs. Screens are found by a linear search on
 * screenID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Privador.UI
{
	public class UIScreenManager : MonoBehaviour
	{
		public UIScreenManager()
		{
		}

		private void Awake()
		{
			// The most recent Awake wins, so a manager in a newly loaded scene replaces the
			// previous instance.
			UIScreenManager._instance = this;
			this._allScreens = base.GetComponentsInChildren<UIScreen>(true);
			if (this.MainMenu)
			{
				// count is static and survives scene loads. Only the first main-menu Awake in the
				// process starts at TapToPlay; later ones start at MainMenu.
				if (UIScreenManager.count == 0)
				{
					this.screenToStart = UIEnums.UIScreenID.TapToPlay;
					UIScreenManager.count = 1;
				}
				else if (UIScreenManager.count == 1)
				{
					this.screenToStart = UIEnums.UIScreenID.MainMenu;
				}
			}
			if (this.screenToStart != UIEnums.UIScreenID.NONE)
			{
				this.GoToScreen(this.screenToStart, true);
				this.currentScreen = this.screenToStart;
			}
			// This always switches back-key handling on, overriding the serialized value.
			this.considerDeviceBackBtn = true;
		}

		public static UIScreenManager Instance
		{
			get
			{
				return UIScreenManager._instance;
			}
		}

		public void ShowToastMessage(string msg)
		{
			if (this.toastPanel != null)
			{
				// Each call spawns its own toast under this manager, reset to unit scale and
				// centered; the toast destroys itself after 2 seconds. Nothing is shown when
				// toastPanel is unset.
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.toastPanel, base.transform);
				if (gameObject)
				{
					gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
					gameObject.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
					Text componentInChildren = gameObject.GetComponentInChildren<Text>();
					componentInChildren.text = msg;
					UnityEngine.Object.DestroyObject(gameObject, 2f);
				}
			}
		}

		private void LateUpdate()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && this.considerDeviceBackBtn)
			{
				UIScreen currentScreen = this.GetCurrentScreen();
				CanvasGroup component = currentScreen.GetComponent<CanvasGroup>();
				// The back key is ignored while the current screen has no CanvasGroup or its group
				// is not interactable.
				if (component == null || !component.interactable)
				{
					return;
				}
				Debug.Log("Current Screen : " + currentScreen + " IsIntractable : " + component.interactable);
				// onEscape runs before any navigation, whether or not the screen allows going
				// back.
				if (currentScreen.onEscape != null)
				{
					currentScreen.onEscape();
				}
				if (currentScreen.canGoBack)
				{
					if (this._previousScreens.Count > 1)
					{
						this.GoBack();
					}
					else
					{
						Debug.Log("QuitPoopup");
					}
				}
				else
				{
					// On a screen that cannot go back, the back key clears the whole history
					// instead of navigating.
					this._previousScreens.Clear();
				}
			}
		}

		public void HideCurrentScreen()
		{
			UIScreen screen = this.GetScreen(this.currentScreen);
			if (screen == null)
			{
				Debug.LogError("[UI Framework] - Could not find the screen : " + this.currentScreen + " : please make sure the screen exists");
				return;
			}
			// A screen with an animator that is not already in its Close state closes by
			// animation; otherwise it is simply deactivated.
			if (screen.animator != null && !screen.animator.GetCurrentAnimatorStateInfo(0).IsName("Close"))
			{
				screen.IsOpen = false;
			}
			else
			{
				screen.gameObject.SetActive(false);
			}
			screen.SetInteractable(false);
			// Unlike GoToScreen, this ignores addToPrevStack and always records the hidden screen
			// once. The current screen then becomes NONE.
			if (!this._previousScreens.Contains(this.currentScreen))
			{
				this._previousScreens.Add(this.currentScreen);
			}
			this.currentScreen = UIEnums.UIScreenID.NONE;
		}

		public void GoToScreen(UIEnums.UIScreenID screen, bool disableCurrentScreen = true)
		{
			// Switching to the current screen does nothing; if either screen is missing, an error
			// is logged and nothing changes.
			if (this.currentScreen == screen)
			{
				return;
			}
			Debug.Log("CHANGING SCREEN TO " + screen);
			UIScreen screen2 = this.GetScreen(this.currentScreen);
			UIScreen screen3 = this.GetScreen(screen);
			if (screen2 == null)
			{
				Debug.LogError("[UI Framework] - Could not find the screen : " + this.currentScreen + " : please make sure the screen exists");
				return;
			}
			if (screen3 == null)
			{
				Debug.LogError("[UI Framework] - Could not find the screen : " + screen + " : please make sure the screen exists");
				return;
			}
			screen2.SetInteractable(false);
			screen3.SetInteractable(false);
			if (screen2.animator != null && !screen2.animator.GetCurrentAnimatorStateInfo(0).IsName("Close"))
			{
				screen2.IsOpen = false;
			}
			else if (disableCurrentScreen && screen2.screenID != UIEnums.UIScreenID.NONE)
			{
				screen2.gameObject.SetActive(false);
			}
			else
			{
				// When the current screen stays visible, the target is placed right after it in
				// sibling order so it draws on top.
				screen3.transform.SetSiblingIndex(screen2.transform.GetSiblingIndex() + 1);
			}
			// The target is activated before its animator is checked, so an opening animation can
			// play on an active object.
			screen3.gameObject.SetActive(true);
			if (screen3.animator != null && !screen3.animator.GetCurrentAnimatorStateInfo(0).IsName("Open"))
			{
				screen3.IsOpen = true;
			}
			else
			{
				screen3.SetInteractable(true);
			}
			// Each screen is added only once and only if its addToPrevStack is set. A screen
			// visited again keeps its original place in the list.
			if (!this._previousScreens.Contains(this.currentScreen) && screen2.addToPrevStack)
			{
				this._previousScreens.Add(this.currentScreen);
			}
			if (!this._previousScreens.Contains(screen) && screen3.addToPrevStack)
			{
				this._previousScreens.Add(screen);
			}
			this.currentScreen = screen;
		}

		private UIScreen GetScreen(UIEnums.UIScreenID screenID)
		{
			foreach (UIScreen uiscreen in this._allScreens)
			{
				if (uiscreen.screenID == screenID)
				{
					return uiscreen;
				}
			}
			Debug.Log("Cannot get the screen " + screenID);
			return null;
		}

		public void GoBack()
		{
			// Example: history [MainMenu, A, B] with B current gives index 1, opens A, then
			// removes B, leaving [MainMenu, A].
			int index = 0;
			UIEnums.UIScreenID uiscreenID = this.currentScreen;
			if (this._previousScreens.Count <= 1)
			{
				// With one entry or none, this falls back to MainMenu and drops the screen being
				// left, even when that screen is MainMenu.
				this.GoToScreen(UIEnums.UIScreenID.MainMenu, true);
				this._previousScreens.Remove(uiscreenID);
				return;
			}
			if (this._previousScreens.Contains(uiscreenID))
			{
				index = this._previousScreens.IndexOf(uiscreenID) - 1;
			}
			else
			{
				// A current screen that is not in the history, such as one with addToPrevStack
				// off, returns to the newest entry.
				index = this._previousScreens.Count - 1;
			}
			// If the current screen is the first entry the index is -1, so no switch happens,
			// though the entry is still removed below.
			if (index >= 0)
			{
				this.GoToScreen(this._previousScreens[index], true);
			}
			// MainMenu stays in the history here so that it remains the base to return to.
			if (uiscreenID != UIEnums.UIScreenID.MainMenu)
			{
				this._previousScreens.Remove(uiscreenID);
			}
		}

		public UIScreen GetCurrentScreen()
		{
			return this.GetScreen(this.currentScreen);
		}

		public void EnableOrDisableInput(UIEnums.UIScreenID screen, bool value)
		{
			UIScreen screen2 = this.GetScreen(screen);
			if (screen2 != null)
			{
				// Turns raycast blocking on or off for the given screen; an unknown ID only logs a
				// message.
				screen2.canvasGroup.blocksRaycasts = value;
			}
		}

		public bool IsPrevScreenThis(UIEnums.UIScreenID screenID)
		{
			// Checks the second-newest history entry, which is the screen before the most recently
			// recorded one.
			return this._previousScreens.Count > 1 && this._previousScreens[this._previousScreens.Count - 2] == screenID;
		}

		public void SwapScreens()
		{
			// Swaps the two newest history entries; the list must hold at least two entries.
			UIEnums.UIScreenID uiscreenID = this._previousScreens[this._previousScreens.Count - 1];
			this._previousScreens[this._previousScreens.Count - 1] = this._previousScreens[this._previousScreens.Count - 2];
			this._previousScreens[this._previousScreens.Count - 2] = uiscreenID;
		}

		public UIEnums.UIScreenID currentScreen;

		public bool MainMenu;

		public GameObject toastPanel;

		public bool considerDeviceBackBtn;

		[SerializeField]
		private UIScreen[] _allScreens;

		private static UIScreenManager _instance;

		public UIEnums.UIScreenID screenToStart;

		[SerializeField]
		private List<UIEnums.UIScreenID> _previousScreens = new List<UIEnums.UIScreenID>();

		private string toastMessage = string.Empty;

		/// <summary>
		/// Static, so it keeps its value across scene reloads; it drives the TapToPlay-or-MainMenu
		/// choice in Awake.
		/// </summary>
		public static int count = 0;
	}
}

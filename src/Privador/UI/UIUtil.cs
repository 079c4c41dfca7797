/*
 * Extension helpers for Button and RectTransform. The Button helpers dim a button to half alpha
 * when it is not interactable, change its label, and run a cooldown coroutine driven by
 * Time.deltaTime. The RectTransform helpers place a rect by one of its corners by offsetting the
 * pivot position by the rect size, and resize it around its pivot by moving offsetMin and
 * offsetMax. The void CoolDown starts the IEnumerator CoolDown on a hidden runner object that is
 * kept across scene loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Privador.UI
{
	public static class UIUtil
	{
		public static void SetAlpha(this Button button, float value, bool includeText, float duration = 0f, bool ignoreTimeScale = false)
		{
			if (button.image)
			{
				// A zero duration applies the alpha at once instead of fading.
				button.image.CrossFadeAlpha(value, duration, ignoreTimeScale);
			}
			if (includeText)
			{
				Text componentInChildren = button.GetComponentInChildren<Text>();
				if (componentInChildren)
				{
					componentInChildren.CrossFadeAlpha(value, duration, ignoreTimeScale);
				}
			}
		}

		public static void SetInteractability(this Button button, bool val)
		{
			if (button != null)
			{
				button.interactable = val;
				// Interactable buttons get alpha 1; locked buttons get 0.5, applied to both the
				// image and the child Text.
				button.SetAlpha((!val) ? 0.5f : 1f, true, 0f, false);
			}
		}

		public static bool IsInteractive(this Button button)
		{
			return button.interactable;
		}

		public static void ChangeButtonText(this Button button, string text)
		{
			Text componentInChildren = button.GetComponentInChildren<Text>();
			if (componentInChildren != null)
			{
				componentInChildren.text = text;
			}
		}

		public static void ChaneButtonNameAndText(this Button button, string name, string text)
		{
			button.gameObject.name = name;
			button.ChangeButtonText(text);
		}

		/// <summary>
		/// Does nothing unless both the button and the visual exist. It always shows both the fill
		/// image and the timer text.
		/// </summary>
		public static void CoolDown(this Button button, float duration, GameObject visual)
		{
			if (button != null && visual != null)
			{
				// Runs on a shared runner, so deactivating the button mid-countdown
				// does not stop the coroutine.
				Runner.StartCoroutine(button.CoolDown(duration, visual, true, true));
			}
		}

		/// <summary>
		/// An empty component whose only job is to host coroutines, since a static class cannot
		/// start them.
		/// </summary>
		private sealed class CoolDownRunner : MonoBehaviour
		{
		}

		private static CoolDownRunner runner;

		private static CoolDownRunner Runner
		{
			get
			{
				// The runner is created on first use and created again if it has been destroyed.
				if (runner == null)
				{
					GameObject go = new GameObject("UIUtilCoolDownRunner");
					UnityEngine.Object.DontDestroyOnLoad(go);
					runner = go.AddComponent<CoolDownRunner>();
				}
				return runner;
			}
		}

		/// <summary>
		/// Example: with a duration of 3, after 1.2 s the time is 1.8, the fill is 0.6 and the
		/// label reads "02". A duration of zero or less skips the loop, so the button is restored
		/// at once and the division is never reached.
		/// </summary>
		public static IEnumerator CoolDown(this Button button, float duration, GameObject visual, bool dispImage, bool dispTimer)
		{
			Button b = button;
			b.SetInteractability(false);
			float time = duration;
			visual.SetActive(true);
			Image fillerImage = visual.GetComponent<Image>();
			if (fillerImage != null)
			{
				fillerImage.enabled = dispImage;
			}
			Text countDownText = visual.GetComponentInChildren<Text>();
			if (countDownText != null)
			{
				countDownText.gameObject.SetActive(dispTimer);
			}
			while (time > 0f)
			{
				// This uses scaled time, so a timeScale of zero freezes the countdown.
				time -= Time.deltaTime;
				if (fillerImage && fillerImage.enabled)
				{
					fillerImage.fillAmount = time / duration;
				}
				if (countDownText && countDownText.gameObject.activeSelf)
				{
					countDownText.text = time.ToString("00");
				}
				yield return null;
			}
			b.SetInteractability(true);
			// The visual may have been destroyed during the countdown, so it is checked before it
			// is hidden.
			if (visual != null)
			{
				visual.SetActive(false);
			}
			yield break;
		}

		public static void SetDefaultScale(this RectTransform trans)
		{
			trans.localScale = new Vector3(1f, 1f, 1f);
		}

		public static void SetPivotAndAnchors(this RectTransform trans, Vector2 aVec)
		{
			// Uses one vector for the pivot and both anchors; SetPivotAndAnhors below sets all
			// three separately.
			trans.pivot = aVec;
			trans.anchorMin = aVec;
			trans.anchorMax = aVec;
		}

		public static void SetPivotAndAnhors(this RectTransform trans, Vector2 pivot, Vector2 aMin, Vector2 aMax)
		{
			trans.pivot = pivot;
			trans.anchorMin = aMin;
			trans.anchorMax = aMax;
		}

		public static Vector2 GetSize(this RectTransform trans)
		{
			return trans.rect.size;
		}

		public static float GetWidth(this RectTransform trans)
		{
			return trans.rect.width;
		}

		public static float GetHeight(this RectTransform trans)
		{
			return trans.rect.height;
		}

		public static void SetPositionOfPivot(this RectTransform trans, Vector2 newPos)
		{
			// Moves the pivot point to newPos and keeps the current z.
			trans.localPosition = new Vector3(newPos.x, newPos.y, trans.localPosition.z);
		}

		public static void SetLeftBottomPosition(this RectTransform trans, Vector2 newPos)
		{
			// localPosition is where the pivot sits, so the pivot's offset into the rect is added.
			// Example: width 100, pivot.x 0.5 and newPos.x 10 give x 60.
			trans.localPosition = new Vector3(newPos.x + trans.pivot.x * trans.rect.width, newPos.y + trans.pivot.y * trans.rect.height, trans.localPosition.z);
		}

		public static void SetLeftTopPosition(this RectTransform trans, Vector2 newPos)
		{
			trans.localPosition = new Vector3(newPos.x + trans.pivot.x * trans.rect.width, newPos.y - (1f - trans.pivot.y) * trans.rect.height, trans.localPosition.z);
		}

		public static void SetRightBottomPosition(this RectTransform trans, Vector2 newPos)
		{
			trans.localPosition = new Vector3(newPos.x - (1f - trans.pivot.x) * trans.rect.width, newPos.y + trans.pivot.y * trans.rect.height, trans.localPosition.z);
		}

		public static void SetRightTopPosition(this RectTransform trans, Vector2 newPos)
		{
			trans.localPosition = new Vector3(newPos.x - (1f - trans.pivot.x) * trans.rect.width, newPos.y - (1f - trans.pivot.y) * trans.rect.height, trans.localPosition.z);
		}

		public static void SetSize(this RectTransform trans, Vector2 newSize)
		{
			// Spreads the size change around the pivot so the pivot stays in place. Example: width
			// 100 to 140 with pivot.x 0.25 moves the left edge 10 outward and the right edge 30.
			Vector2 size = trans.rect.size;
			Vector2 a = newSize - size;
			trans.offsetMin -= new Vector2(a.x * trans.pivot.x, a.y * trans.pivot.y);
			trans.offsetMax += new Vector2(a.x * (1f - trans.pivot.x), a.y * (1f - trans.pivot.y));
		}

		public static void SetWidth(this RectTransform trans, float newSize)
		{
			trans.SetSize(new Vector2(newSize, trans.rect.size.y));
		}

		public static void SetHeight(this RectTransform trans, float newSize)
		{
			trans.SetSize(new Vector2(trans.rect.size.x, newSize));
		}
	}
}

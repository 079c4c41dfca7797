/*
 * Locks a Button for _coolDownTime seconds after StartCoolDown is called, and shows a fill image
 * and a whole-second countdown over it. The countdown is not kept here; it lives in
 * UIHelper.Instance, keyed by this component. StartCoolDown starts that timer, and Update polls
 * GetTimeLeft each frame, restoring the button once the timer reaches zero. Start must run first,
 * because it builds the filler and caches the Button; until then StartCoolDown does nothing.
 * OnEnable checks UIHelper again, so a button that is reactivated while its cooldown is still
 * running stays locked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Privador.UI
{
	public class CoolDownButton : MonoBehaviour
	{
		public CoolDownButton()
		{
		}

		private void Start()
		{
			this.GetFiller();
			this._button = base.GetComponent<Button>();
			this._fillerImage = this._filler.GetComponent<Image>();
			if (this._fillerImage != null)
			{
				this._fillerImage.enabled = this._showFiller;
			}
			// The filler must have a child named Timer that carries a Text; this is where the
			// countdown label comes from.
			this._countDownText = this._filler.transform.Find("Timer").GetComponent<Text>();
			if (this._countDownText != null)
			{
				this._countDownText.gameObject.SetActive(this._showTimer);
			}
		}

		private void OnEnable()
		{
			// The first OnEnable runs before Start, while _button is still null, so the check only
			// matters when the button is enabled again later.
			if (this._button != null)
			{
				float timeLeft = UIHelper.Instance.GetTimeLeft(this);
				if (timeLeft > 0f)
				{
					this._button.SetInteractability(false);
				}
			}
		}

		private void GetFiller()
		{
			if (this._filler == null)
			{
				// When no filler is assigned in the inspector, one is created from the Resources
				// prefab at Other/CoolDownFiller.
				this._filler = (UnityEngine.Object.Instantiate(Resources.Load("Other/CoolDownFiller"), base.transform.position, Quaternion.identity) as GameObject);
			}
			this._filler.transform.SetParent(base.transform);
			RectTransform component = this._filler.GetComponent<RectTransform>();
			component.SetDefaultScale();
			// Anchors from 0 to 1 plus a zero sizeDelta stretch the filler over the whole button.
			// Setting it as the last sibling draws it on top, and it stays hidden until a cooldown
			// starts.
			component.SetPivotAndAnhors(new Vector2(0.5f, 0.5f), Vector2.zero, Vector2.one);
			component.sizeDelta = new Vector2(0f, 0f);
			this._filler.transform.SetAsLastSibling();
			this._filler.SetActive(false);
		}

		public void StartCoolDown()
		{
			// A zero or negative cooldown time is ignored, which also keeps the fill division in
			// Update away from zero.
			if (this._button == null || this._coolDownTime <= 0f)
			{
				return;
			}
			this._coolDownStarted = true;
			this._button.SetInteractability(false);
			this._filler.SetActive(true);
			UIHelper.Instance.StartTimer(this._coolDownTime, this);
		}

		private void Update()
		{
			if (!this._coolDownStarted)
			{
				return;
			}
			float timeLeft = UIHelper.Instance.GetTimeLeft(this);
			// When the timer reaches zero the button is unlocked and the filler hidden, but the
			// fill and text below are still updated for this frame.
			if (timeLeft <= 0f)
			{
				this._coolDownStarted = false;
				this._button.SetInteractability(true);
				this._filler.SetActive(false);
			}
			if (this._fillerImage && this._fillerImage.enabled)
			{
				// Fill shrinks with the remaining fraction of time; for example, 2 s left of a 5 s
				// cooldown gives 0.4.
				this._fillerImage.fillAmount = timeLeft / this._coolDownTime;
			}
			if (this._countDownText && this._countDownText.gameObject.activeSelf)
			{
				// Shows the time as two digits, so 2.4 s left reads "02".
				this._countDownText.text = timeLeft.ToString("00");
			}
		}

		[SerializeField]
		private GameObject _filler;

		[SerializeField]
		private float _coolDownTime = 1f;

		private Image _fillerImage;

		private Text _countDownText;

		[SerializeField]
		private bool _showFiller = true;

		[SerializeField]
		private bool _showTimer = true;

		private bool _coolDownStarted;

		private Button _button;
	}
}

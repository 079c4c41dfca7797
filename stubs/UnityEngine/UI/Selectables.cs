// Stand-in for the Unity engine: UnityEngine.UI controls (Selectable, Button, Toggle, ToggleGroup, Slider, Scrollbar, InputField).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock block = new ColorBlock();
                block.normalColor = new Color(1f, 1f, 1f, 1f);
                block.highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f);
                block.pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f);
                block.selectedColor = new Color(0.96f, 0.96f, 0.96f, 1f);
                block.disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f);
                block.colorMultiplier = 1f;
                block.fadeDuration = 0.1f;
                return block;
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Selected,
            Disabled
        }

        private bool isInteractable = true;
        private Graphic graphicTarget;

        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

        // Without one set, the Graphic on the same object is the target, as the editor would set it.
        public Graphic targetGraphic
        {
            get
            {
                if (graphicTarget == null)
                {
                    graphicTarget = GetComponent<Graphic>();
                }
                return graphicTarget;
            }
            set { graphicTarget = value; }
        }

        public Image image
        {
            get { return targetGraphic as Image; }
            set { targetGraphic = value; }
        }

        public bool interactable
        {
            get { return isInteractable; }
            set
            {
                if (isInteractable == value)
                {
                    return;
                }
                isInteractable = value;
                if (IsActive())
                {
                    DoStateTransition(currentSelectionState, false);
                }
            }
        }

        // No pointer ever rests on a control, so the state is Normal or Disabled.
        protected SelectionState currentSelectionState
        {
            get { return IsInteractable() ? SelectionState.Normal : SelectionState.Disabled; }
        }

        // A parent CanvasGroup that is not interactable makes its controls not interactable.
        public virtual bool IsInteractable()
        {
            if (!isInteractable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled)
                {
                    if (!group.interactable)
                    {
                        return false;
                    }
                    if (group.ignoreParentGroups)
                    {
                        break;
                    }
                }
            }
            return true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            DoStateTransition(currentSelectionState, true);
        }

        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            // Only ColorTint does anything in this stub. In Unity, SpriteSwap changes the image's
            // sprite and Animation sets animator triggers; neither happens here.
            if (transition != Transition.ColorTint || targetGraphic == null)
            {
                return;
            }
            Color tint;
            switch (state)
            {
                case SelectionState.Highlighted:
                    tint = colors.highlightedColor;
                    break;
                case SelectionState.Pressed:
                    tint = colors.pressedColor;
                    break;
                case SelectionState.Disabled:
                    tint = colors.disabledColor;
                    break;
                // Selected also lands here and gets normalColor, whereas Unity tints the Selected
                // state with selectedColor.
                default:
                    tint = colors.normalColor;
                    break;
            }
            targetGraphic.CrossFadeColor(tint * colors.colorMultiplier, instant ? 0f : colors.fadeDuration, true, true);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // A tap as a user makes it: ignored when the button is inactive or not interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is never read, so a click with any pointer button counts. Unity's Button
            // reacts only to the left button.
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public enum ToggleTransition
        {
            None,
            Fade
        }

        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleTransition toggleTransition = ToggleTransition.Fade;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();

        private ToggleGroup toggleGroup;
        private bool on;

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                SetToggleGroup(value);
                PlayEffect(true);
            }
        }

        public bool isOn
        {
            get { return on; }
            set { Set(value); }
        }

        private void Set(bool value)
        {
            if (on == value)
            {
                return;
            }
            on = value;
            // In a group that may not be all off, the last toggle on stays on.
            if (toggleGroup != null && toggleGroup.isActiveAndEnabled && IsActive())
            {
                if (on || (!toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff))
                {
                    on = true;
                    toggleGroup.NotifyToggleOn(this);
                }
            }
            PlayEffect(toggleTransition == ToggleTransition.None);
            onValueChanged.Invoke(on);
        }

        private void SetToggleGroup(ToggleGroup newGroup)
        {
            if (toggleGroup != null)
            {
                toggleGroup.UnregisterToggle(this);
            }
            toggleGroup = newGroup;
            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
                if (on)
                {
                    newGroup.NotifyToggleOn(this);
                }
            }
        }

        private void PlayEffect(bool instant)
        {
            if (graphic == null)
            {
                return;
            }
            graphic.CrossFadeAlpha(on ? 1f : 0f, instant ? 0f : 0.1f, true);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetToggleGroup(toggleGroup);
            PlayEffect(true);
        }

        protected override void OnDisable()
        {
            if (toggleGroup != null)
            {
                toggleGroup.UnregisterToggle(this);
            }
            base.OnDisable();
        }

        // A tap as a user makes it: flips isOn unless inactive or not interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // As in Button, any pointer button flips the toggle here. Unity's Toggle answers only
            // the left button.
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        private readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        protected override void Start()
        {
            base.Start();
            // Only the all-off case is corrected here. Unity's ToggleGroup also turns off every
            // toggle but the first when more than one is on.
            if (!allowSwitchOff && !AnyTogglesOn() && toggles.Count != 0)
            {
                toggles[0].isOn = true;
            }
        }

        internal void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
            {
                toggles.Add(toggle);
            }
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            toggles.Remove(toggle);
        }

        /// <summary>
        /// A toggle that was never registered is accepted here. Unity throws when the toggle is not
        /// part of the group.
        /// </summary>
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in toggles.ToArray())
            {
                if (other != toggle)
                {
                    other.isOn = false;
                }
            }
        }

        internal bool AnyTogglesOn()
        {
            return toggles.Exists(t => t.isOn);
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float min;
        private float max = 1f;
        private float current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue
        {
            get { return min; }
            set
            {
                min = value;
                Set(current);
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                Set(current);
            }
        }

        public virtual float value
        {
            get { return current; }
            set { Set(value); }
        }

        private void Set(float input)
        {
            float clamped = Mathf.Clamp(input, min, max);
            if (current == clamped)
            {
                return;
            }
            current = clamped;
            onValueChanged.Invoke(current);
        }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float>
        {
        }

        private float current;

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

        public float value
        {
            get { return current; }
            set { Set(value, true); }
        }

        internal void Set(float input, bool notify)
        {
            float clamped = Mathf.Clamp01(input);
            if (current == clamped)
            {
                return;
            }
            current = clamped;
            if (notify)
            {
                onValueChanged.Invoke(current);
            }
        }
    }

    public class InputField : Selectable
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        public class OnChangeEvent : UnityEvent<string>
        {
        }

        public class SubmitEvent : UnityEvent<string>
        {
        }

        private string current = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnValidateInput onValidateInput { get; set; }

        // Text set in passes the validator character by character, as typed text would.
        public string text
        {
            get { return current; }
            set
            {
                // Unlike Unity's default single-line field, newlines and tabs are kept here, and
                // no character limit shortens the text.
                string input = value ?? "";
                if (onValidateInput != null)
                {
                    string accepted = "";
                    foreach (char c in input)
                    {
                        char kept = onValidateInput(accepted, accepted.Length, c);
                        if (kept != '\0')
                        {
                            accepted += kept;
                        }
                    }
                    input = accepted;
                }
                if (current == input)
                {
                    return;
                }
                current = input;
                onValueChanged.Invoke(current);
            }
        }
    }
}

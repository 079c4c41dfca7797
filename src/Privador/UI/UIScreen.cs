using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Privador.UI
{
    /// <summary>
    /// Base of every menu screen that UIScreenManager switches between. Buttons and toggles reach
    /// OnClick and OnValueChange through listeners the screen or the scene wires; the base
    /// handlers do nothing.
    /// </summary>
    public class UIScreen : MonoBehaviour
    {
        public UIEnums.UIScreenID screenID;
        public bool canGoBack = true;
        public bool addToPrevStack = true;
        public Animator animator;
        public UnityAction onEscape;

        protected static readonly int IsOpen_AnimID = Animator.StringToHash("IsOpen");

        private CanvasGroup _canvasGroup;

        /// <summary>
        /// The screen's CanvasGroup, added when the object has none.
        /// </summary>
        public CanvasGroup canvasGroup
        {
            get
            {
                if (_canvasGroup == null)
                {
                    _canvasGroup = GetComponent<CanvasGroup>();
                    if (_canvasGroup == null)
                    {
                        _canvasGroup = gameObject.AddComponent<CanvasGroup>();
                    }
                }
                return _canvasGroup;
            }
        }

        /// <summary>
        /// Drives the animator's "IsOpen" flag; nothing animates here, so the screen takes input as
        /// soon as it is opened. Without an animator a screen is open while it is active.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return animator != null ? animator.GetBool(IsOpen_AnimID) : gameObject.activeInHierarchy;
            }
            set
            {
                if (animator != null)
                {
                    animator.SetBool(IsOpen_AnimID, value);
                }
                SetInteractable(value);
            }
        }

        public virtual void Awake()
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }
        }

        public virtual void Update()
        {
        }

        public virtual void OnClick(Button button)
        {
        }

        public virtual void OnValueChange(Toggle t, bool val)
        {
        }

        public void SetInteractable(bool value)
        {
            canvasGroup.interactable = value;
            canvasGroup.blocksRaycasts = value;
        }
    }
}

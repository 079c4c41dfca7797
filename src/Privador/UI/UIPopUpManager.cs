/*
 * Builds popup dialogs on demand. Every ShowPopup overload passes its arguments on to the full
 * overload and chooses the popup type from the kinds of arguments it was given. The full overload
 * loads the POP_UP prefab from Resources, parents a fresh copy under this object, sizes it to its
 * anchors and hands every argument to the copy's UIPopupPanel. Other scripts reach the manager
 * through the static Instance, which stays null until Awake runs.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Privador.UI
{
    public class UIPopUpManager : MonoBehaviour
    {
        // Static instance of UIPopUpManager which allows it to be accessed by any other script.
        private static UIPopUpManager _instance;
        public static UIPopUpManager Instance { get { return _instance; } }
        public bool IsAnyPopupCurrentlyActive { get; set; }

        // Use this for initialization
        void Awake()
        {
            // Each Awake overwrites the instance, so when more than one manager exists, the last
            // one to wake is the one used.
            _instance = this;
        }

        /// <summary>
        /// Overloads that take a single UnityAction build Info popups. They pass that action as the
        /// close callback and fill in an empty title and no icon where those are missing.
        /// </summary>
        public void ShowPopup(string msg, UnityAction cancelEvent)
        {
            ShowPopup(string.Empty, msg, cancelEvent);
        }

        public void ShowPopup(string title, string msg, UnityAction cancelEvent)
        {
            ShowPopup(title, null, msg, UIEnums.UIPopupType.Info, null, null, cancelEvent);
        }

        public void ShowPopup(string title, Sprite icon, string msg, UnityAction cancelEvent)
        {
            ShowPopup(title, icon, msg, UIEnums.UIPopupType.Info, null, null, cancelEvent);
        }

        /// <summary>
        /// Overloads that take two UnityActions build Prompt popups with yes and no callbacks and
        /// no close callback.
        /// </summary>
        public void ShowPopup(string msg, UnityAction yesEvent, UnityAction noEvent)
        {
            ShowPopup(string.Empty, msg, yesEvent, noEvent);
        }

        public void ShowPopup(string title, string msg, UnityAction yesEvent, UnityAction noEvent)
        {
            ShowPopup(title, null, msg, UIEnums.UIPopupType.Prompt, yesEvent, noEvent, null);
        }

        public void ShowPopup(string title, Sprite icon, string msg, UnityAction yesEvent, UnityAction noEvent)
        {
            ShowPopup(title, icon, msg, UIEnums.UIPopupType.Prompt, yesEvent, noEvent, null);
        }

        /// <summary>
        /// Overloads that take only text build Static popups that carry no callbacks.
        /// </summary>
        public void ShowPopup(string msg)
        {
            ShowPopup(string.Empty, msg);
        }

        public void ShowPopup(string title, string msg)
        {
            ShowPopup(title, null, msg, UIEnums.UIPopupType.Static, null, null, null);
        }

        public void ShowPopup(string title, Sprite icon, string msg)
        {
            ShowPopup(title, icon, msg, UIEnums.UIPopupType.Static, null, null, null);
        }

        /// <summary>
        /// Overloads that take a float build Timed popups and pass timeToClose through. The default
        /// of 1 on the full overload applies only when a caller skips that argument.
        /// </summary>
        public void ShowPopup(string msg, float timeToClose)
        {
            ShowPopup(string.Empty, msg, timeToClose);
        }

        public void ShowPopup(string title, string msg, float timeToClose)
        {
            ShowPopup(title, null, msg, UIEnums.UIPopupType.Timed, null, null, null, timeToClose);
        }

        public void ShowPopup(string title, Sprite icon, string msg, float timeToClose)
        {
            ShowPopup(title, icon, msg, UIEnums.UIPopupType.Timed, null, null, null, timeToClose);
        }

        public void ShowPopup(string title,Sprite icon, string msg, UIEnums.UIPopupType type, UnityAction yesEvent, UnityAction noEvent, UnityAction closeEvent, float timeToClose = 1f)
        {
            GameObject prefab = Resources.Load("Popups/POP_UP") as GameObject;
            GameObject popupObj = Instantiate(prefab, this.transform.position, Quaternion.identity) as GameObject;
            // SetParent keeps the world-space transform produced by Instantiate, so the scale and
            // layout are set afterwards.
            popupObj.transform.SetParent(this.transform);
            RectTransform rectT = popupObj.GetComponent<RectTransform>();
            UIUtil.SetDefaultScale(rectT);
            UIUtil.SetPivotAndAnhors(rectT, new Vector2(0.5f, 0.5f), Vector2.zero, Vector2.one);
            // A sizeDelta of zero makes the rect exactly the area between its anchors, with no
            // extra width or height.
            rectT.sizeDelta = new Vector2(0f, 0f);
            
            UIPopupPanel popupPanel = popupObj.GetComponent<UIPopupPanel>();
            // Setup receives every argument unchanged, so what the popup shows and when it closes
            // is decided there.
            popupPanel.Setup(title,icon, msg, type, yesEvent, noEvent, closeEvent, timeToClose);
            
        }
    }
}

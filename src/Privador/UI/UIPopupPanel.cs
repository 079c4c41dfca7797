using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Privador.UI
{
    /// <summary>
    /// The panel on the POP_UP prefab. Info shows the close button, Prompt the yes and no buttons,
    /// Timed and Static no button; a Timed popup closes itself after timeToClose seconds. A button
    /// closes the popup, then runs its callback.
    /// </summary>
    public class UIPopupPanel : MonoBehaviour
    {
        public Text titleText;
        public Text messageText;
        public Image iconImage;
        public Button yesButton;
        public Button noButton;
        public Button closeButton;

        public void Setup(string title, Sprite icon, string msg, UIEnums.UIPopupType type, UnityAction yesEvent, UnityAction noEvent, UnityAction closeEvent, float timeToClose)
        {
            TextUtils.Set(titleText, title);
            TextUtils.Set(messageText, msg);
            if (iconImage != null)
            {
                iconImage.sprite = icon;
                iconImage.gameObject.SetActive(icon != null);
            }
            SetButton(yesButton, type == UIEnums.UIPopupType.Prompt, yesEvent);
            SetButton(noButton, type == UIEnums.UIPopupType.Prompt, noEvent);
            SetButton(closeButton, type == UIEnums.UIPopupType.Info, closeEvent);
            if (type == UIEnums.UIPopupType.Timed)
            {
                Destroy(gameObject, timeToClose);
            }
        }

        private void SetButton(Button button, bool show, UnityAction action)
        {
            if (button == null)
            {
                return;
            }
            button.gameObject.SetActive(show);
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(() =>
            {
                Destroy(gameObject);
                if (action != null)
                {
                    action();
                }
            });
        }
    }
}

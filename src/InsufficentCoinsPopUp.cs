/*
 * Popup that closes by deactivating its own GameObject when its Ok button or Escape is pressed.
 * Each time it is enabled, it activates its StoreItemPanel child.
 */
using UnityEngine;
using UnityEngine.UI;

public class InsufficentCoinsPopUp : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Button[] allButtons = GetComponentsInChildren<Button>(true);
        foreach (Button button in allButtons)
        {
            Button passVal = button;
            button.onClick.AddListener(delegate { OnClick(passVal); });
        }
    }


    private void OnEnable()
    {
        // Always false here, so the panel is activated on every enable.
        bool isIAPRunning = false;
        GlobalHelper.FindChildGameObject(transform, "StoreItemPanel").SetActive(!isIAPRunning);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClosePopUp();
        }
    }

    void OnClick(Button b)
    {
        // Only a button named "Ok" closes the popup.
        switch (b.name)
        {
            case "Ok":
                ClosePopUp();
                break;
            default:
                break;
        }
    }

    void ClosePopUp()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Shows a launch screen offering Facebook login or a skip, wiring both buttons by child name in
 * Start. A successful login moves MatchMaker into its login state when a MatchMaker exists; every
 * path ends by deactivating this screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FBLaunchScreen : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Button FbCommBtn = GlobalHelper.FindChildGameObject(transform, "Facebook", true).GetComponent<Button>();
        Button fbBtn = FbCommBtn;
        FbCommBtn.onClick.AddListener(() => {OnClick(fbBtn); });
        Button skipLink = GlobalHelper.FindChildGameObject(transform, "SkipBtn", true).GetComponent<Button>();
        Button sl = skipLink;
        skipLink.onClick.AddListener(() => {OnClick(sl); });
    }
    private void onFBLogin(bool result)
    {
        if (result && MatchMaker.Instance != null)
        {
            MatchMaker.Instance.SetCurrentState(MatchMaker.MMState.MMLOGIN);
        }

        loadMenu();
    }
    private void loadMenu()
    {
        this.gameObject.SetActive(false);
    }

    void OnClick(Button button)
    {
        switch (button.name)
        {
            case "Facebook":
                // With no Facebook instance, this button closes the screen just as Skip does.
                if (MeldeLia.PrivadorFb.GetInstance() != null)
                    MeldeLia.PrivadorFb.GetInstance().CallFBLogin(onFBLogin);
                else
                    loadMenu();
                break;
            case "SkipBtn":
                loadMenu();
                break;
        }
    }
    void Update()
    {
    }

}

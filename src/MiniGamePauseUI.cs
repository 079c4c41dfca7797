/*
 * Runs a pause panel driven by an Animator bool named IsOpen. Enabling the panel opens it, and
 * Update pauses the game only once the Open animation is almost done. Resume or Escape unpauses
 * and closes it, and when the Close state is reached the mini-game UI switches back to the HUD,
 * which hides this panel. Restart and Quit open the shared exit popup with a question and a
 * matching restart flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;

public class MiniGamePauseUI : MonoBehaviour {

    Animator animator;

    readonly int IsOpen_AnimID = Animator.StringToHash("IsOpen");

    /// <summary>
    /// Reads and writes the animator's IsOpen parameter through the cached hash, using the animator
    /// found in Start.
    /// </summary>
    public bool IsOpen
    {
        get
        {
            return animator.GetBool(IsOpen_AnimID);
        }
        set
        {
            animator.SetBool(IsOpen_AnimID, value);
        }
    }

    // Use this for initialization
    void Start () {

        animator = GetComponent<Animator>();
        Button[] buttons = GetComponentsInChildren<Button>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            Button b = buttons[i];
            buttons[i].onClick.AddListener(() =>
            {
                this.OnClick(b);
            });
        }
    }

    private void OnEnable()
    {
        // Fetches the Animator directly because OnEnable can run before Start has set the field.
        GetComponent<Animator>().SetBool(IsOpen_AnimID, true);
    }

    void OnResume()
    {
        // Unpauses first, then clears IsOpen so the animator moves on to the Close state that
        // Update watches for.
        SingleTon<Privador.GameManager>.Instance.Pause(false);
        GetComponent<Animator>().SetBool(IsOpen_AnimID, false);
    }

    void OnClick(Button button)
    {
        switch (button.name)
        {
            case "Resume":
                OnResume();
                break;
            case "Pause_Restart":
                {
                    var exit = GlobalHelper.FindChildGameObject(MiniGameUI.Instance.transform, "ExitPopUp_e", true).GetComponent<MiniExit>();
                    exit.gameObject.SetActive(true);
                    exit.SetMessage("ARE YOU SURE YOU WANT TO RESTART?", true);
                }
                break;
            case "Quit":
                {
                    var exit = GlobalHelper.FindChildGameObject(MiniGameUI.Instance.transform, "ExitPopUp_e", true).GetComponent<MiniExit>();
                    exit.gameObject.SetActive(true);
                    exit.SetMessage("ARE YOU SURE YOU WANT TO QUIT TO MAIN MENU?", false);
                }
                break;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // Escape resumes only while the exit popup is hidden.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            var exit = GlobalHelper.FindChildGameObject(MiniGameUI.Instance.transform, "ExitPopUp_e", true).GetComponent<MiniExit>();
            if(!exit.gameObject.activeSelf)
                OnResume();
        }

        if (animator == null)
        {
            return;
        }

        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Open") && IsOpen)
        {
            // The pause call repeats on every frame that the open state is past 95% of its
            // normalized time, not just once.
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
            {
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Open"))
                {
                    SingleTon<Privador.GameManager>.Instance.Pause(true);
                }
            }
        }
       
        if (!IsOpen)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Close"))
            {
                // HUD is index 0, so GoToScreen deactivates the pause panel along with the other
                // screens.
                MiniGameUI.Instance.GoToScreen(MiniGameUI.UIState.HUD);
            }
        }
       
    }
}

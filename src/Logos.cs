/*
 * Shows each logo for timePerLogo seconds and then loads the "Menu" scene once the bundle version
 * check and the server time fetch both report done. If either is still pending after the last
 * logo, it shows the LoadingScreen child and checks again every timePerLogo seconds. A missing
 * checker or getter reference marks its step as done in Start, so it does not block the scene
 * load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Logos : MonoBehaviour
{
	float timer;
	public GameObject[] logos;
    int currentIndex;
    public BundleVersionChecker bundleVersionChecker;
    public ServerTimerGetter serverTimerGetter;
    GameObject loadingScreen;

	public float timePerLogo = 1.5f;

    void Start()
    {
        ShowCurrentImage(0);
        loadingScreen = GlobalHelper.FindChildGameObject(transform, "LoadingScreen", true);
        if (bundleVersionChecker == null)
        {
            BundleVersionInfo.Instance.IsFilesVersionCheckDone = true;
        }
        if (serverTimerGetter == null)
        {
            ServerTimerInfo.Instance.IsTimeGettingDone = true;
        }
        bool val = SingleTon<DailyTaskManager>.Instance.IsLoaded;
        var branding = SingleTon<Branding>.Instance;
    }

    void ShowCurrentImage(int index)
	{
        if (logos != null)
        {
            for (int i = 0; i < logos.Length; i++)
            {
                // Only the logo at the given index stays active, and an index past the end hides
                // all of them.
                logos[i].SetActive(i == index);
            }
        }
	}
	
	void Update()
	{
		if(logos != null)
		{
			timer += Time.deltaTime;
			if(timer > timePerLogo)
			{
				timer = 0;
                // With 3 logos at 1.5s each, the logos change at 1.5s and 3s, and at 4.5s index 3
                // is past the end, so the load check runs.
                currentIndex++;

                if (logos.Length > currentIndex)
                {
                    ShowCurrentImage(currentIndex);
                }
                else
                {
                    if (BundleVersionInfo.Instance.IsFilesVersionCheckDone == true && ServerTimerInfo.Instance.IsTimeGettingDone == true)
                    {
                        SceneManager.LoadScene("Menu");
                    }
                    else if(loadingScreen.activeInHierarchy == false)
                    {
                        loadingScreen.SetActive(true);
                    }
                }
			}
		}
	}
}

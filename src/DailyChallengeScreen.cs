/*
 * Daily challenge screen with a series view, a task view for one series and an optional countries
 * view, of which ShowView keeps one active at a time and records it in currentState. Picking a
 * series button stores its name in currentSelectedSeries and switches to the task view, which is
 * rebuilt from DailyTaskManager after a short delay. Picking a task's play button starts that
 * challenge through DailyTaskManager. Back and escape both go through onClosePopUp, which steps
 * from tasks to series, from series to countries when that view exists, and otherwise leaves the
 * screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador.UI;

public class DailyChallengeScreen : UIScreen
{
    /// <summary>
    /// Instantiated once per series name under SeriesHolder; needs Caption, Desc and Notification
    /// children and a Button on its root.
    /// </summary>
    public GameObject seriesPrefab;
    /// <summary>
    /// Instantiated once per challenge under TasksHolder; needs Caption, Desc, Play, Batting,
    /// Bowling and a TaskPlay button whose children include Text, Retry and lock.
    /// </summary>
    public GameObject taskPrefab;

    private GameObject seriesView;
    private GameObject tasksView;
    /// <summary>
    /// Can be null when the hierarchy has no CountriesView; the back step and ShowView both check
    /// for that and skip the countries step.
    /// </summary>
    private GameObject countriesView;
    /// <summary>
    /// Decides both where back navigation goes and how OnClick reads button names.
    /// </summary>
    private SubState currentState;
    /// <summary>
    /// Series name chosen on the series view; RefreshTasksList loads its challenges.
    /// </summary>
    private string currentSelectedSeries;

    /// <summary>
    /// Challenges shown in the task view, matched against play button names by OnClick.
    /// </summary>
    private List<Challenge> currentChallenges;
    /// <summary>
    /// Starts empty so the first switch to the series view builds the list; once filled, later
    /// visits reuse the existing items.
    /// </summary>
    private List<String> currentSeries = new List<string>();

    public override void Awake()
    {
        base.Awake();
        // SeriesView and TasksView must exist, since ShowView below calls SetActive on both
        // without null checks.
        seriesView = GlobalHelper.FindChildGameObject(transform, "SeriesView", true);
        tasksView = GlobalHelper.FindChildGameObject(transform, "TasksView", true);
        countriesView = GlobalHelper.FindChildGameObject(transform, "CountriesView", true);
        ShowView(SubState.Series);

    }

    /// <summary>
    /// Back step for the current view: Tasks returns to Series, Series goes to Countries when that
    /// view exists, and Countries, or Series with no countries view, leaves the screen.
    /// </summary>
    void onClosePopUp()
    {
        switch (currentState)
        {
            case SubState.Countries: ClosePopoUp(); break;
            case SubState.Series: 
                if (countriesView != null) 
                {
                    ShowView(SubState.Countries);
                } 
                else 
                { 
                    ClosePopoUp();
                }
                break;
            case SubState.Tasks: ShowView(SubState.Series); break;
        }
    }

    void OnEnable()
    {
        // While enabled, the inherited onEscape callback takes the same back step as the DailyBack
        // button.
        onEscape = () =>
        {
            onClosePopUp();
        };
    }

    void OnDisable()
    {
        // Cleared so a disabled screen no longer reacts to escape.
        onEscape = null;
    }

    enum SubState
    {
        Series,
        Tasks,
        Countries
    }

    void ShowView(SubState state)
    {
        // Without a countries view, a request for it leaves the current view and state untouched.
        if (state == SubState.Countries && countriesView == null)
        {
            return;
        }

        // All views are hidden first so only the requested one ends up active.
        seriesView.SetActive(false);
        tasksView.SetActive(false);
        if (countriesView != null) 
        {
            countriesView.SetActive(false);
        }

        currentState = state;

        switch (state)
        {
            case SubState.Series:
                seriesView.SetActive(true);
                // The series list is built only while currentSeries is empty, so returning from
                // the task view keeps the existing items and their Notification state as first
                // built.
                if (currentSeries.Count == 0) 
                {
                    ClearSeriesList();
                    RefreshSeriesList();
                }

          
                break;

            case SubState.Tasks:
                tasksView.SetActive(true);
                ClearTasksList();
                // The task list is rebuilt half a second later through the name-based Invoke;
                // Destroy calls from ClearTasksList take effect only at the end of the frame, so
                // the old items are gone by then. Renaming RefreshTasksList breaks this call
                // without a compile error.
                Invoke("RefreshTasksList", 0.5f);
                break;

            case SubState.Countries:
                if (countriesView == null)
                {
                    return;
                }
                countriesView.SetActive(true);
               
                break;
        }

    }

    void ClearTasksList()
    {
        var container = GlobalHelper.FindChildGameObject(transform, "TasksHolder", true);
        if (container == null)
        {
            return;
        }

        // Destroying children while enumerating is workable here because Unity defers the actual
        // removal.
        foreach (Transform child in container.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }


    void ClearSeriesList() 
    {
        var container = GlobalHelper.FindChildGameObject(transform, "SeriesHolder", true);
        if (container == null)
        {
            return;
        }

        foreach (Transform child in container.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    void RefreshSeriesList()
    {
        // currentSeries is replaced before the container check, so OnClick can still match series
        // names even if SeriesHolder is missing.
        currentSeries = SingleTon<DailyTaskManager>.Instance.GetSeriesList();
        var container = GlobalHelper.FindChildGameObject(transform, "SeriesHolder", true);
        if (container == null)
        {
            return;
        }

        foreach (var item in currentSeries)
        {
            GameObject newItem = GameObject.Instantiate(seriesPrefab) as GameObject;
            // The item is named after the series, and OnClick matches the clicked button's name
            // against currentSeries, so the Button must sit on this root object.
            newItem.name = item;

            var caption = GlobalHelper.FindChildGameObject(newItem.transform, "Caption", true).GetComponent<Text>();
            caption.text = item;
            var seriesList = SingleTon<DailyTaskManager>.Instance.GetChallengesBySeries(item);
            if (seriesList.Count > 0)
            {

                var desc = GlobalHelper.FindChildGameObject(newItem.transform, "Desc", true).GetComponent<Text>();
                // The first challenge's description stands for the whole series.
                desc.text = seriesList[0].description;
            }

            // Setting parent keeps world scale, so localScale is reset to one to make the item
            // take the container's scale.
            newItem.transform.parent = container.transform;
            newItem.transform.localScale = Vector3.one;
            Button button = newItem.GetComponent<Button>();
            // The lambda captures this iteration's button, so each item reports itself.
            button.onClick.AddListener(() =>
            {
                OnClick(button);
            });

            // The Notification child shows when the series still has an unlocked challenge that is
            // not complete.
            GlobalHelper.FindChildGameObject(newItem.transform, "Notification", true).SetActive(IsAnyUnCompletedTasksPresent(item));
        }
    }

    /// <summary>
    /// Returns true at the first challenge that is neither locked nor complete; for a series of
    /// locked, complete, open it skips two and returns true, and an empty series returns false.
    /// </summary>
    bool IsAnyUnCompletedTasksPresent(string seriesName)
    {
        var found = false;

        var seriesList = SingleTon<DailyTaskManager>.Instance.GetChallengesBySeries(seriesName);
        foreach (var item in seriesList)
        {
            if (item.locked)
            {
                continue;
            }
            if (SingleTon<DailyTaskManager>.Instance.IsChallengeComplete(item.challengeID))
            {
                continue;
            }
           
            found = true;
            return found;
        }
        return found;
    }

    void RefreshTasksList()
    {
        // Holds -1 until the first unlocked, incomplete challenge gets the play slot, then that
        // challenge's ID.
        int firstUnCompleteFoundAt = -1;
        currentChallenges = SingleTon<DailyTaskManager>.Instance.GetChallengesBySeries(currentSelectedSeries);
        var container = GlobalHelper.FindChildGameObject(transform, "TasksHolder", true);
        foreach (var item in currentChallenges)
        {
            GameObject newItem = GameObject.Instantiate(taskPrefab) as GameObject;
            newItem.name = item.challengeID.ToString();

            var caption = GlobalHelper.FindChildGameObject(newItem.transform, "Caption", true).GetComponent<Text>();
            Button playButton = GlobalHelper.FindChildGameObject(newItem.transform, "TaskPlay", true).GetComponent<Button>();
            // Locked challenges only get a grey caption; their play button keeps its prefab name
            // rather than the challenge ID that OnClick matches.
            if (item.locked)
            {
                caption.color = Color.gray;
            }
            else if (SingleTon<DailyTaskManager>.Instance.IsChallengeComplete(item.challengeID))
            {
                GameObject playTextGO = GlobalHelper.FindChildGameObject(newItem.transform, "TaskPlay", true);
       
                
                playTextGO.GetComponent<Image>().color = new Color32(86, 133, 52, 255);
                // TaskPlay is the same object as playButton, so naming it after the challenge ID
                // lets OnClick start a completed challenge again as a retry.
                playTextGO.name = newItem.name;
                GlobalHelper.FindChildGameObject(playTextGO.transform, "Text", true).GetComponent<Text>().text = TextUtils.Get(Locale.COMPLETED);
                GlobalHelper.FindChildGameObject(playTextGO.transform, "Retry", true).gameObject.SetActive(true);
                
            }
            else
            {
                GameObject playTextGO = GlobalHelper.FindChildGameObject(newItem.transform, "TaskPlay", true);
                // showRetry stays false, so the branch below depends only on whether an earlier
                // challenge took the play slot. Example: complete, open, open gives the first a
                // Completed button with Retry, the second Play and the third a lock.
                bool showRetry = false;
                // dummy for hiding tasks accordingly
                if (showRetry || firstUnCompleteFoundAt == -1)
                {
                    playTextGO.GetComponent<Image>().color = new Color32(23, 115, 193, 255);
                    GlobalHelper.FindChildGameObject(playTextGO.transform, "Text", true).GetComponent<Text>().text = TextUtils.Get(Locale.PLAY);
                    GlobalHelper.FindChildGameObject(playTextGO.transform, "Retry", true).gameObject.SetActive(false);
                    GlobalHelper.FindChildGameObject(playTextGO.transform, "lock", true).gameObject.SetActive(false);
                    
                    playButton.name = newItem.name;
                    // Marks the play slot as taken for the rest of this list.
                    firstUnCompleteFoundAt = item.challengeID;
                }
                else
                {
                    playTextGO.GetComponent<Image>().color = new Color32(132, 118, 84, 255);
                    
                    GlobalHelper.FindChildGameObject(playTextGO.transform, "Text", true).gameObject.SetActive(false);
                    GlobalHelper.FindChildGameObject(playTextGO.transform, "Retry", true).gameObject.SetActive(false);
                    GlobalHelper.FindChildGameObject(playTextGO.transform, "lock", true).gameObject.SetActive(true);
                    // The " Dummy" suffixes keep these names from matching any challenge ID string
                    // in OnClick.
                    newItem.name = item.challengeID.ToString()+" Dummy";
                    playButton.name = newItem.name + " Dummy";
                }
            }


            caption.text = item.GetStory() + "  -  " + item.challengeDate;
            var desc = GlobalHelper.FindChildGameObject(newItem.transform, "Desc", true).GetComponent<Text>();
            desc.text = item.GetStoryGameplay();

            // The item's own Play child is hidden; the TaskPlay button is the one wired to
            // OnClick.
            GlobalHelper.FindChildGameObject(newItem.transform, "Play", true).SetActive(false);
            // Exactly one of Batting and Bowling is shown.
            GlobalHelper.FindChildGameObject(newItem.transform, "Batting", true).SetActive(item.IsBattingChallenge());
            GlobalHelper.FindChildGameObject(newItem.transform, "Bowling", true).SetActive(!item.IsBattingChallenge());

            Button button = playButton;
            // Every task, locked and dummy ones included, gets the listener; only the button's
            // name decides whether OnClick acts.
            button.onClick.AddListener(() =>
            {
                OnClick(button);
            });

            newItem.transform.parent = container.transform;
            newItem.transform.localScale = Vector3.one;
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        // DailyBack is checked before the state switch, so it acts as back from any view.
        if (button.name.Equals("DailyBack"))
        {
            onClosePopUp();
            return;
        }

        switch (currentState)
        {
            case SubState.Series:
                // A name that matches no series leaves the view unchanged.
                foreach (var item in currentSeries)
                {
                    if (item.Equals(button.name))
                    {
                        currentSelectedSeries = item;
                        ShowView(SubState.Tasks);
                        break;
                    }
                }
                break;
            case SubState.Tasks:
                // Any challenge whose ID string equals the button name is started; dummy buttons
                // carry suffixed names and so start nothing.
                foreach (var item in currentChallenges)
                {
                    if (item.challengeID.ToString().Equals(button.name))
                    {
                        SingleTon<DailyTaskManager>.Instance.StartDailyChallenge(item, false);
                    }
                }
                break;
        }

    }

    void ClosePopoUp()
    {
        UIScreenManager.Instance.GoBack();
    }

    public override void Update()
    {
        base.Update();
    }
}

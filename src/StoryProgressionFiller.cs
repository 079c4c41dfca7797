/*
 * Shows story progress as a fill bar and a text label, using the story manager's current index and
 * challenge count. Both are read at Start, and the meter is redrawn only on frames where the index
 * has changed.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;

public class StoryProgressionFiller : MonoBehaviour
{

    private Image _filler;
    private Text _percent;
    int currentLevel = -1;
    int totalLevels = -1;
    void Awake()
    {
        _filler = GlobalHelper.FindChildGameObject(transform, "Fill").GetComponent<Image>();
        _percent = GlobalHelper.FindChildGameObject(transform, "Progress").GetComponent<Text>();
    }


    void Start()
    {
        currentLevel = SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex;
        totalLevels = SingleTon<StoryModeManager>.Instance.storyModeChallenges.Count;
        UpdateProgressMeter();

    }

    void Update()
    {
        if (currentLevel != SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex)
        {
            currentLevel = SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex;
            UpdateProgressMeter();
        }
    }

    private void UpdateProgressMeter()
    {
        // Worked example: index 3 with 12 challenges gives 0.25, so the bar is a quarter full and
        // the label reads "03 / 12 (25%)".
        float _totalAsFloat = (float)currentLevel / (float)totalLevels;
        _filler.fillAmount = _totalAsFloat;
        // The fill ratio uses the count cached at Start, while this label reads the current count
        // afresh.
        _percent.text = SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex.ToString("00") + " / " + SingleTon<StoryModeManager>.Instance.storyModeChallenges.Count.ToString("00") + " (" + (_totalAsFloat * 100f).ToString("00") + "%)";
    }
}

/*
 * Fills a batsman intro panel with a player's name, batting style and a row of stars. The two
 * labels and three star objects are looked up once, on the first enable, and then kept. AssignData
 * reads either the current batsman or the runner from PlayerManagement. It turns the batting
 * rating into a star count through GameManager and writes the results into those kept references.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Privador;
using Privador.UI;
using Privador.GameEvents;

public class BatsmenIntroStats : UIScreen {
    private Text batsmenName;
    private Text battingType;
    private GameObject[] stars;
    /// <summary>
    /// Guards AssignReferences so the child lookups run only on the first enable.
    /// </summary>
    private bool isAssigningReferencesDone = false;

    public override void Awake()
    {
        base.Awake();
    }

    void OnEnable()
    {
        if (!isAssigningReferencesDone)
        {
            AssignReferences();
        }
    }

    /// <summary>
    /// The star objects must be children named Star0, Star1 and Star2 somewhere below this
    /// transform.
    /// </summary>
    void AssignReferences()
    {
        batsmenName = GlobalHelper.FindChildGameObject(transform, "BatsmenName", true).GetComponent<Text>();
        battingType = GlobalHelper.FindChildGameObject(transform, "BattingType", true).GetComponent<Text>();
        
        stars = new GameObject[3];
        for (int i = 0; i < stars.Length; i++)
        {
            GameObject go = GlobalHelper.FindChildGameObject(transform, "Star" + i, true);
            stars[i] = go;
        }

        isAssigningReferencesDone = true;
    }

    /// <summary>
    /// Index 1 reads the current batsman and 2 reads the runner. Any other value logs an error and
    /// leaves the panel unchanged. The references must already be assigned, so the object must have
    /// been enabled at least once before this is called.
    /// </summary>
    public void AssignData(int currentPlayer)
    {
        String n = String.Empty;
        String bt = String.Empty;
        int starsCount = 0;

        switch (currentPlayer)
        {
            case 1:
                starsCount = (int) SingleTon<GameManager>.Instance.GetStarsByRating(PlayerManagement.Instance.currentBatsman.GetBattingParam());
                bt = PlayerManagement.Instance.currentBatsman.Properties.battingStyle.ToString();
                n = PlayerManagement.Instance.currentBatsman.Properties.GetName();
                break;

            case 2:
                starsCount = (int)SingleTon<GameManager>.Instance.GetStarsByRating(PlayerManagement.Instance.Runner.GetBattingParam());
                bt = PlayerManagement.Instance.Runner.Properties.battingStyle.ToString();
                n = PlayerManagement.Instance.Runner.Properties.GetName();
                break;

            default:
                Debug.LogError("BatsmenIntroStats : UnExcpeted index");
                return;
        }

        batsmenName.text = n;
        battingType.text = bt;
        EnableStars(starsCount);
    }

    private void EnableStars(int count)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // Shows every star whose index is up to and including count. A count of 1 shows Star0
            // and Star1, a count of 0 still shows Star0, and 2 or more shows all three.
            if (i <= count)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "Skip":
                break;
        }
    }
}

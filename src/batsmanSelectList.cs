/*
 * Builds the batting-order list for a nation and lets the player reorder it by clicking rows.
 * CreateBatsmanList makes one toggle row per player, named by player ID, from the saved order or
 * the default team. Clicking rows drives SwapPlayers, which moves two rows in the hierarchy. After
 * each change CHangeOrder reads the rows in sibling order, StringConvert joins their IDs and saves
 * them as TeamA's squad, then copies the saved team into PlayerId.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using Privador;
using Privador.UI;

public class batsmanSelectList : MonoBehaviour {


    public GameObject PlayerTemplate;
    public Sprite[] PlayerType;
    public List<int> ids = new List<int>();
    public Dictionary<int, DataManager.PlayerData> players = new Dictionary<int, DataManager.PlayerData>();
    public int[] PlayerId;

    /// <summary>
    /// 1000000 marks that no first row is stored; SwapPlayers compares against it and resets to it.
    /// </summary>
    public int StoreSiblingIndex = 1000000;
    public Transform FirstSibilingIndexTransform;
    /// <summary>
    /// Set by the first toggle event after a reset; that event is consumed without storing a row.
    /// </summary>
    public bool firsttime;
    public GameObject Play;
    public string playerorderString;


    int temp = 200000;
    public List<GameObject> playersorder = new List<GameObject>();
    public GameObject batsmanListParentObject;
    public Toggle[] transforms;

	// Update is called once per frame
	void Update () {
	}

    private void OnEnable()
    {
        // Play is made clickable again each time the panel is enabled.
        Play.GetComponent<Button>().interactable = true;
    }

    public void CreateBatsmanList(GameConsts.Enums.Nation nation)
    {
        List<int> _team;
        // A saved order for the nation wins over the default team list.
        if (SingleTon<DataManager>.Instance.GetSavedTeamByNation(nation) != null)
        {
            _team = SingleTon<DataManager>.Instance.GetSavedTeamByNation(nation);
        }
        else
        {
            _team = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(nation, false);
        }

        Dictionary<int, DataManager.PlayerData> playerMap = SingleTon<DataManager>.Instance.GetPlayersData(_team, false);

        foreach (KeyValuePair<int, DataManager.PlayerData> kvp in playerMap)
        {
            GameObject BallManList = Instantiate(PlayerTemplate) as GameObject;
            if (BallManList)
            {
                // The row name is the player ID, and these names become the saved order string.
                BallManList.name = kvp.Key.ToString();
                BallManList.transform.SetParent(GlobalHelper.FindChildGameObject(transform, "BatsManList", true).transform);
                GlobalHelper.FindChildGameObject(BallManList.transform, "Item0", true).GetComponent<Text>().text = kvp.Value.GetName();
                GlobalHelper.FindChildGameObject(BallManList.transform, "Item1", true).GetComponent<Text>().text = "Null";
                // Batsmen and wicketkeepers share the first icon; bowlers use the second and
                // all-rounders the third.
                if (kvp.Value.playerType == GameConsts.Enums.PlayerType.BatsMan)
                {
                    GlobalHelper.FindChildGameObject(BallManList.transform, "Item2", true).GetComponentInChildren<Image>().sprite = PlayerType[0];
                }
                else if (kvp.Value.playerType == GameConsts.Enums.PlayerType.Bowler)
                {
                    GlobalHelper.FindChildGameObject(BallManList.transform, "Item2", true).GetComponentInChildren<Image>().sprite = PlayerType[1];
                }
                else if (kvp.Value.playerType == GameConsts.Enums.PlayerType.AllRounder)
                {
                    GlobalHelper.FindChildGameObject(BallManList.transform, "Item2", true).GetComponentInChildren<Image>().sprite = PlayerType[2];
                }
                else if (kvp.Value.playerType == GameConsts.Enums.PlayerType.WicketKeeper)
                {
                    GlobalHelper.FindChildGameObject(BallManList.transform, "Item2", true).GetComponentInChildren<Image>().sprite = PlayerType[0];
                }

                // Only left and right hand set the label; any other style keeps the template's
                // text.
                if (kvp.Value.battingStyle == GameConsts.Enums.BattingStyle.LeftHand)
                {
                    GlobalHelper.FindChildGameObject(BallManList.transform, "Item3", true).GetComponent<Text>().text = "LH";
                }
                if (kvp.Value.battingStyle == GameConsts.Enums.BattingStyle.RightHand)
                {
                    GlobalHelper.FindChildGameObject(BallManList.transform, "Item3", true).GetComponent<Text>().text = "RH";
                }

                if (kvp.Value.playerType == GameConsts.Enums.PlayerType.BatsMan)
                {
                    GlobalHelper.FindChildGameObject(BallManList.transform, "Item4", true).GetComponent<Text>().text = kvp.Value.battingParam1.ToString();
                }
                else if (kvp.Value.playerType == GameConsts.Enums.PlayerType.Bowler)
                {
                    GlobalHelper.FindChildGameObject(BallManList.transform, "Item4", true).GetComponent<Text>().text = kvp.Value.bowlingParam1.ToString();
                }
                // This chain is separate from the one above, so each type still gets one value. An
                // all-rounder shows the mean of both ratings, e.g. 80 and 61 give 70.5.
                if (kvp.Value.playerType == GameConsts.Enums.PlayerType.WicketKeeper)
                {
                    GlobalHelper.FindChildGameObject(BallManList.transform, "Item4", true).GetComponent<Text>().text = kvp.Value.battingParam1.ToString();
                }
                else if (kvp.Value.playerType == GameConsts.Enums.PlayerType.AllRounder)
                {
                    GlobalHelper.FindChildGameObject(BallManList.transform, "Item4", true).GetComponent<Text>().text = ((kvp.Value.battingParam1 + kvp.Value.bowlingParam1) / 2f).ToString();
                }

                Toggle Listtoggle = BallManList.GetComponent<Toggle>();

                // In a ToggleGroup, turning one row on turns the previous one off, and both raise
                // onValueChanged, so one click can reach SwapPlayers twice.
                Listtoggle.group = GlobalHelper.FindChildGameObject(transform, "BatsManList", true).transform.GetComponent<ToggleGroup>();
                Listtoggle.onValueChanged.AddListener((bool val) =>
                {
                    OnValueChanged(Listtoggle, val);
                });

                // SetParent keeps the world scale, so the local scale is reset to one for the row
                // to match the list.
                BallManList.GetComponent<RectTransform>().localScale = Vector3.one;
            }
            }
    }

    void OnValueChanged(Toggle t, bool val)
    {
        string s = t.name;
        // The order is saved before the move and, after a move, again inside SwapPlayers. val is
        // not checked, so off events count too.
        CHangeOrder();
        SwapPlayers(t.transform.GetSiblingIndex(), t.transform, t);
    }

    /// <summary>
    /// Works in three steps: the first event only sets firsttime, the next stores the row's index
    /// and transform, and a later event at another index moves rows and resets everything. Example
    /// with rows A B C D E F: store C at 2, then click F at 5. F moves to 2, giving A B F C D E,
    /// then C moves to 5, giving A B F D E C, so only adjacent rows trade places exactly.
    /// </summary>
    void SwapPlayers(int position, Transform indexTransform, Toggle t)
    {
        //if Any player is clicked first time
        if (!firsttime)
        {
            firsttime = true;
            return;
        }
        //Check if the value is stored or not
        if (StoreSiblingIndex == 1000000)
        {
            Debug.Log(position);
            //If not stored just store it in the int and cache the transform
            StoreSiblingIndex = position;
            FirstSibilingIndexTransform = indexTransform;
        }
        //check if the value on the new slot is differnt from the internally stored value
        else if (StoreSiblingIndex != position)
        {
            Debug.Log(position);

            //Now this is the new object clicked so change its sublinlingIndex to the one which was stored
            indexTransform.SetSiblingIndex(StoreSiblingIndex);

            //Now change the first object so just change the selblinglingIndex of cached transform
            FirstSibilingIndexTransform.SetSiblingIndex(position);

            //just change the stored value to initial state
            StoreSiblingIndex = 1000000;
            FirstSibilingIndexTransform = null;
            firsttime = false;
            CHangeOrder();
        }
        else
        {
            // At the same index as the stored one nothing changes and the stored row stays armed.
            return;
        }
    }
       
    void CHangeOrder()
    {
        playersorder.Clear();
        // GetComponentsInChildren returns active toggles in hierarchy order, so the list follows
        // the rows' sibling order.
        transforms = batsmanListParentObject.GetComponentsInChildren<Toggle>();
        for (int j = 0; j < transforms.Length; j++)
        {
            playersorder.Add(transforms[j].gameObject);
        }
        StringConvert();
    }

    void StringConvert()
    {
        playerorderString = null;
        for (int i = 0; i < playersorder.Count; i++)
        {
            // Rows named 12, 7 and 30 build "12@7@30@", and the trim below gives "12@7@30".
            playerorderString += (playersorder[i].name) + "@";
        }
        // With no rows nothing is saved.
        if (string.IsNullOrEmpty(playerorderString))
        {
            return;
        }
        playerorderString = playerorderString.TrimEnd(new char[] { '@' });
        Debug.Log(playerorderString);
        SavePlayerData();

        // Saves and reloads under the game manager's TeamA, not the nation passed to
        // CreateBatsmanList.
        if (SingleTon<DataManager>.Instance.GetSavedTeamByNation(SingleTon<Privador.GameManager>.Instance.TeamA) != null)
        {
            // PlayerId is resized to the saved team and filled in its order; with no saved team it
            // keeps its previous value.
            PlayerId = new int[SingleTon<DataManager>.Instance.GetSavedTeamByNation(SingleTon<Privador.GameManager>.Instance.TeamA).Count];
            for (int i = 0; i < SingleTon<DataManager>.Instance.GetSavedTeamByNation(SingleTon<Privador.GameManager>.Instance.TeamA).Count; i++)
            {
                PlayerId[i] = SingleTon<DataManager>.Instance.GetSavedTeamByNation(SingleTon<Privador.GameManager>.Instance.TeamA)[i];
            }
        }
    }
       
    void SavePlayerData()
    {
        // The squad string is stored for TeamA, and then SaveTeamSquad is called to save it.
        SingleTon<DataManager>.Instance.SetTeamSquad(SingleTon<Privador.GameManager>.Instance.TeamA, this.playerorderString);
        SingleTon<DataManager>.Instance.SaveTeamSquad();
    }

}

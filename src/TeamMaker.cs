/*
 * Keeps a catalogue of every player on the selectable teams and marks each one FREE or LOCKED. It
 * also persists the IDs of unlocked players and edits the custom team slots held in
 * DataManager.CustomMembers. PickDefaultTeam drives setup: unlocked IDs are loaded first so the
 * catalogue can mark them FREE, then the free count is recomputed, then the saved custom team is
 * loaded or a default one is set. Unlock calls update the catalogue, the saved ID list and the
 * count together.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using Privador;
using Privador.GameConsts.Enums;
public class TeamMaker : MonoBehaviour
{
	public enum PlayerStatus
	{
		FREE=0,
		SELECTED,
		LOCKED
	};

	public class PlayerStat
	{
		public string playerId;
		public DataManager.PlayerData playerData;
		public PlayerStatus playerStatus;
		
		public PlayerStat(int id, DataManager.PlayerData data, PlayerStatus status)
		{
			playerId=id.ToString();
			playerData=data;
			playerStatus=status;
		}
	};//class PlayerStat

	/// <summary>
	/// Recomputed in full by RefreshAvailablePlayers rather than tracked incrementally.
	/// </summary>
	private int availablePlayersCount;    
    public int AvailablePlayersCount
	{
		get { return availablePlayersCount; }
	}

    private Dictionary<int, PlayerStat> allPlayers = new Dictionary<int, PlayerStat>();
    public Dictionary<int, PlayerStat> AllPlayers
    {
        get { return allPlayers; }
    }

    private string teamName = "MY CUSTOM NAME";

	/// <summary>
	/// Returned by FindIndex when an ID is absent, and written into a slot by RemovePlayer to mark
	/// it empty.
	/// </summary>
	private const int NO_PLAYER = -1;

    /// <summary>
    /// PlayerPrefs key under which unlocked IDs are stored as one underscore-joined string.
    /// </summary>
    private string prefKey = "S@vedPl@yersL!$t";

    private List<int> unlockedPlayers = new List<int>();
	
	

	void Awake()
	{
      
    }

    public void PickDefaultTeam(WorldCup.TournamentType tournamentType)
	{
        if(allPlayers==null){
            allPlayers = new Dictionary<int, PlayerStat>();
        }
        LoadUnlockedPlayers();
		LoadAllPlayersList();
		RefreshAvailablePlayers();

        if (!SingleTon<DataManager>.Instance.LoadCustomTeam(tournamentType)){
            SingleTon<DataManager>.Instance.SetDefaultCustomTeam(tournamentType);
        }
	}  

    public bool IsPlayerUnlocked(int playerId){
        return unlockedPlayers.Contains(playerId);
    }

    void OnEnable()
    {
        LoadUnlockedPlayers();
    }

	bool LoadAllPlayersList()
	{

		// In tournament mode the IPL or BigBash teams are added to the available teams; other
		// modes use the available teams only.
		List<Nation> alltTeams = SingleTon<DataManager>.Instance.GetAvailableTeams(true);
		
        if (SingleTon<GameManager>.Instance.GameMode == GameMode.Tournament)
        {
            if (WorldCup.currentTournament == WorldCup.TournamentType.IPL)
            {
                List<Nation> IPLTeams = SingleTon<DataManager>.Instance.GetIPLTeams();
				alltTeams.AddRange (IPLTeams);
            }
            else if (WorldCup.currentTournament == WorldCup.TournamentType.BigBash)
            {
                List<Nation> IPLTeams = SingleTon<DataManager>.Instance.GetBigBashTeams();
                alltTeams.AddRange(IPLTeams);
            }
        }

        allPlayers.Clear();
		foreach(Nation n in alltTeams)
		{
			List<int> plIds = SingleTon<DataManager>.Instance.GetPlayerIDsInTeam(n, false);
			Dictionary<int, DataManager.PlayerData> plData = SingleTon<DataManager>.Instance.GetPlayersData(plIds, false);
			foreach(KeyValuePair<int,DataManager.PlayerData> d in plData)
			{
				// A player listed under more than one team keeps the entry from the first team
				// seen.
				if(!allPlayers.ContainsKey(d.Key))
				{
					// A player is locked unless the data marks them FREE or the ID is in
					// unlockedPlayers, which is why unlocked IDs must be loaded before this runs.
					PlayerStat st =  new PlayerStat(d.Key, d.Value, ((d.Value.condition==DataManager.PlayerCondition.FREE || unlockedPlayers.Contains(d.Key))?PlayerStatus.FREE:PlayerStatus.LOCKED));
					allPlayers.Add(d.Key, st);
				}
			}
		}

		return true;
	}

	private void LoadUnlockedPlayers()
	{
        if(unlockedPlayers==null){return;}

		// A saved "3_17_42" becomes IDs 3, 17 and 42, and an empty value leaves the list cleared.
		// Entries already in allPlayers are also raised to FREE, which matters when OnEnable
		// reloads after the catalogue exists.
		string savedPlayers = PlayerPrefs.GetString(prefKey, string.Empty);
		unlockedPlayers.Clear();
        if (!savedPlayers.Equals(string.Empty))
		{
			string[] pls = savedPlayers.Split('_');

			foreach (string p in pls)
			{
				int playerId = int.Parse(p);
				if(!unlockedPlayers.Contains(playerId))
				{
					unlockedPlayers.Add(playerId);
					if(allPlayers.ContainsKey(playerId))
					{
						allPlayers[playerId].playerStatus=PlayerStatus.FREE;
					}
				}
			}//foreach player

        }
    }

	void RefreshAvailablePlayers()
	{
		availablePlayersCount=0;
		foreach(KeyValuePair<int, PlayerStat> p in allPlayers)
		{
			// Uses the same rule as the status assignment in LoadAllPlayersList, reading the data
			// condition and the unlocked list rather than playerStatus.
			if(p.Value.playerData.condition==DataManager.PlayerCondition.FREE || unlockedPlayers.Contains(p.Key))
			{
				availablePlayersCount++;
			}
		}
	}

    void SaveUnlockedPlayers()
    {
		string playerIds=string.Empty;
		
		// Separators go only between IDs, e.g. [3, 17] is stored as "3_17" and an empty list as an
		// empty string, matching what LoadUnlockedPlayers splits.
		for (int i=0; i < unlockedPlayers.Count; ++i)
		{
			playerIds+= unlockedPlayers[i];
			if(i!=unlockedPlayers.Count-1)
			{
				playerIds+="_";	
			}
		}

		PlayerPrefs.SetString(prefKey, playerIds);
    }

	public void OnPlayerUnlocked(int playerId)
    {
		if(allPlayers.ContainsKey(playerId))
		{
			allPlayers[playerId].playerStatus=PlayerStatus.FREE;
		}

		// Saving happens only for a newly added ID; the count is refreshed either way.
		if(!unlockedPlayers.Contains(playerId))
		{
			unlockedPlayers.Add(playerId);
            SaveUnlockedPlayers();
		}

		RefreshAvailablePlayers();
    }

	public void UnlockAllPlayers()
	{
        foreach (KeyValuePair<int, PlayerStat> d in allPlayers)
        {
            // Only LOCKED entries are promoted, so players already FREE by their data are not
            // added to the saved list.
            if (d.Value.playerStatus == PlayerStatus.LOCKED)
            {
                d.Value.playerStatus =PlayerStatus.FREE;

                if (!unlockedPlayers.Contains(d.Key)){
                    unlockedPlayers.Add(d.Key);
                }
            }
        }

		 SaveUnlockedPlayers();
		
		 RefreshAvailablePlayers();
	}

	public int FindIndex(int id)
	{
		// Linear scan of the custom team slots; the first matching slot index wins.
		for (int i=0; i < DataManager.Instance.CustomMembers.Length; ++i)
		{
			if(DataManager.Instance.CustomMembers[i]==id)
			{
				return i;
			}
		}
		return NO_PLAYER;
	}

	public bool IsTeamMember(int id)
	{
		return !(FindIndex(id)==NO_PLAYER);
	}
	
	void AddPlayer(int id, int position)
	{
		// An existing member is never placed twice. An out-of-range position is ignored, and a
		// valid one overwrites whatever ID the slot held.
		if(IsTeamMember(id))
		{
			return;
		}
		
        if(position>=0 && position<DataManager.Instance.CustomMembers.Length)
		{
            DataManager.Instance.CustomMembers[position]=id;
		}
	
	}

	void RemovePlayer(int id)
	{
		// The slot is emptied in place, leaving the other members at their positions.
		int pos=FindIndex(id);
		if(pos!=NO_PLAYER)
		{
            DataManager.Instance.CustomMembers[pos]=NO_PLAYER;
		}
	}
}//class TeamMaker

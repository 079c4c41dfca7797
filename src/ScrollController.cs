/*
 * Connects a CircularScroll to the store, tournament and exhibition screens. When the selected
 * item changes, it highlights that item and copies its team, nation or overs value to the matching
 * screen. Awake polls until the scroll has items, then passes the scroll's initial order to the
 * exhibition lists. It also refreshes the store once.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;

public class ScrollController : MonoBehaviour {

	public GameObject StoreObj;
	public GameObject TournamentObj;
	public GameObject ExhibitionObj;

	CircularScroll CircularScrollCHeck;

	Tournament _tournamentObj;
	ExhibitionModeUI _exhibitionUI;
	Store _storeObj;
	Privador.UI.Button_Click setover;

	public GameObject OverSetObj;
	public bool OverSelection;
	public bool ExihibitionOvers;
	public bool ExihibitionStadium;
	bool CheckUpdateItem;
	CircularItem tempObj;

	void Awake(){
		// setover is set only when OverSelection is on and an object is assigned.
		if(OverSelection && OverSetObj != null)
			setover = OverSetObj.GetComponent<Privador.UI.Button_Click> ();
		CircularScrollCHeck = GetComponent<CircularScroll> ();
	
		if(StoreObj != null){
			_storeObj =  StoreObj.GetComponent <Store>();
		}
		if(TournamentObj != null){
			_tournamentObj = TournamentObj.GetComponent<Tournament>();
		}
		if(ExhibitionObj != null){
			_exhibitionUI =  ExhibitionObj.GetComponent <ExhibitionModeUI>();
		}
		// The first highlight runs in Awake; the item count is then polled by CheckItemAdded.
		HighlightSelectedItem (CircularScrollCHeck.GetSelectedItem ());
		CheckItemAdded ();
	}
	void CheckItemAdded(){
		if (CircularScrollCHeck.items.Length > 0) {
			CheckStoreItems ();
		} else {
			// Retries every 0.01 s until the scroll has items.
			Invoke ("CheckItemAdded", 0.01f);
		}
	}
	void OnEnable(){
		HighlightSelectedItem (CircularScrollCHeck.GetSelectedItem ());
	}
	void CheckStoreItems(){

		if (ExihibitionOvers) {
			ExhibitionObj.GetComponent <ExhibitionModeUI>().overslist = CircularScrollCHeck.IntialOrder;	
		}
		if (ExihibitionStadium) {
			ExhibitionObj.GetComponent <ExhibitionModeUI>().stadiumlist = CircularScrollCHeck.IntialOrder;
		}
		// The store reset and refresh happen only once; CheckUpdateItem blocks repeats.
		if (!CheckUpdateItem) {
			if (StoreObj != null && CircularScrollCHeck.items.Length>0) {
				_storeObj.resetBatno ();
				_storeObj.UpdateStoreInfo ();
			}
			CheckUpdateItem = true;
		}
	}
	/// <summary>
	/// Turns on the HighLight child of the selected item only and pushes the selected item's data
	/// to whichever screens are assigned.
	/// </summary>
	public void HighlightSelectedItem (CircularItem selcetedItem)
	{
		foreach (CircularItem sub in CircularScrollCHeck.items)
		{
			if(sub == selcetedItem){
				SetObj(sub.gameObject,"HighLight",true);
				if( TournamentObj != null)
				{
					CheckNation Cnation = sub.GetComponent<CheckNation>();
					if( Cnation != null){
						// A nation of None leaves the tournament's user team unchanged.
						if(Cnation.Objectnation != GameConsts.Enums.Nation.None){
						_tournamentObj.Userteam = Cnation.Objectnation;
						}
					}
				}
				if( ExhibitionObj != null)
				{
					Exi_Team_Obj teamName = sub.GetComponent<Exi_Team_Obj>();
					if( teamName != null)
					{
						if(teamName.Team != GameConsts.Enums.Nation.None)
						{
							// The IsPlayer flag decides which exhibition side, teamA or teamB,
							// receives the team.
							if(teamName.IsPlayer)
							{
								_exhibitionUI.teamA = teamName.Team;
							}
							else
							{
								_exhibitionUI.teamB = teamName.Team;
							}
						}
					}
					if(OverSelection && sub.GetComponent<overCheck>() != null)
					{
						int val = 0;
						switch(sub.GetComponent<overCheck>().Overs)
						{
						case GameConsts.Enums.Overs.Three:
							val = 3;
							break;
						case GameConsts.Enums.Overs.Ten:
							val = 10;
							break;
						case GameConsts.Enums.Overs.Twenty:
							val = 20;
							break;
						case GameConsts.Enums.Overs.Thirty:
							val = 30;
							break;
						case GameConsts.Enums.Overs.Fifty:
							val = 50;
							break;
						}
						// Maps the overs value to a count, for example Twenty to 20; an unlisted
						// value stays 0 and is sent as 1.
						setover.NoOfOvers(val == 0 ? 1 : val);
					}
				}
			}
			else{
				SetObj(sub.gameObject,"HighLight",false);
			}
		}
	}


	private void SetObj(GameObject obj, string name, bool val){
		// Items without the named child are skipped.
		if(GlobalHelper.FindChildGameObject(obj.transform, name, true) != null)
			GlobalHelper	.FindChildGameObject(obj.transform, name, true).SetActive(val);
	}
	void Update () {
		if (CircularScrollCHeck.items != null) {
						if (CircularScrollCHeck.items.Length > 0) {
								// Re-highlights only when the selected item differs from the one
								// stored in tempObj.
								if (tempObj != CircularScrollCHeck.GetSelectedItem ()) {
										HighlightSelectedItem (CircularScrollCHeck.GetSelectedItem ());
										tempObj = CircularScrollCHeck.GetSelectedItem ();
								}
						}
				}
	}
}

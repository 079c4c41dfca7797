/*
 * Runs a single drag race in one scene. Awake copies saved settings from PlayerPrefs into
 * IGameInfo.igameInfo and turns the Tutorial component on GAMEWORLD on or off, Start places the
 * track and finish line for the chosen game mode, and Update drives the race each frame while
 * running. The first frame that either JohnPlayer or AiPlayer is at WINLINE decides the result by
 * comparing their z positions. Once _gameState reaches RACEEND, achievement counters are updated
 * once, tutorial flags are saved and the fadeout starts.
 */
using UnityEngine;

namespace DragRacing
{
	public class IGameManager : MonoBehaviour {
		/// <summary>
		/// Static handle that other scripts such as IInputManager read; only the first instance to
		/// wake claims it.
		/// </summary>
		public static IGameManager igameManager;
		public GameObject _fadeout;
		public GameObject _gameover;
		public bool isQuittingToMenu;
		/// <summary>
		/// Only element 0 is ever instantiated, by SetupTrack.
		/// </summary>
		public GameObject[] _environment = new GameObject[1];
		private GameObject _world;
		public GAMEPLAYSTATE _gamePlayState;
		public RACERESULT _raceResult;
		public GAMESTATES _gameState;		
		public TRACKS _tracks;
		public GameObject _winLine;

		public float _trackLength;

		private bool isPauseShowing;
		public bool IsPauseShowing {
			get { return isPauseShowing; }
			set { isPauseShowing = value; }
		}

		bool shaketutorial;
		/// <summary>
		/// Set on the first RACEEND frame so Acheivements runs at most once per manager instance.
		/// </summary>
		bool _register;
			public enum GAMEPLAYSTATE
			{
				RUNNING,
				PAUSE
			}
			public enum GAMESTATES
			{
				IDLE,
				RACESTART,
				RACEEND,
				FADEOUT,
				GAMEOVERSTATES
			}
		public enum RACERESULT
		{
			EVALUATION,
			WIN,
			LOSE
			
		}
		public enum TRACKS
		{
			HALFMILE,
			QUADMILE,
			MILE
		}
		void Awake(){
			if(igameManager == null){
				igameManager = this;
			}
			// Time.timeScale is global and survives scene loads, so it is reset here in case the
			// pause handling in Update left it at 0.
			Time.timeScale = 1;
			// GetInt returns 0 for a missing key, so a fresh install gets the tutorial ON; any
			// value other than 0 or 1 leaves IGameInfo unchanged.
			switch(PlayerPrefs.GetInt("Tutorial"))
			{
				case 0:
					IGameInfo.igameInfo._tutorial = IGameInfo.TUTORIAL.ON;
					break;
				case 1:
					IGameInfo.igameInfo._tutorial = IGameInfo.TUTORIAL.OFF;
					break;
			}

			switch(PlayerPrefs.GetInt("sfxState"))
			{
				case 0:
					IGameInfo.igameInfo._sfx = IGameInfo.SFX.OFF;
					break;
				case 1:
					IGameInfo.igameInfo._sfx = IGameInfo.SFX.ON;
					break;
			}
			switch(PlayerPrefs.GetInt("shakeState"))
			{
				case 0:
					IGameInfo.igameInfo._inputtype = IGameInfo.INPUTTYPE.TOUCH;
					break;
				case 1:
					IGameInfo.igameInfo._inputtype = IGameInfo.INPUTTYPE.ACCELEROMETER;
					// In accelerometer mode the ShakeTutorial key overrides the Tutorial choice
					// made above, and shaketutorial records this so that flag is saved at race
					// end.
					switch(PlayerPrefs.GetInt("ShakeTutorial"))
					{
					case 0:
						IGameInfo.igameInfo._tutorial = IGameInfo.TUTORIAL.ON;
						shaketutorial = true;
						break;
					case 1:
						IGameInfo.igameInfo._tutorial = IGameInfo.TUTORIAL.OFF;
						break;
					}
					
					break;
			}
			switch(PlayerPrefs.GetInt("vibrateState"))
			{
				case 0:
					IGameInfo.igameInfo._vibration = IGameInfo.VIBRATION.OFF;
					break;
				case 1:
					IGameInfo.igameInfo._vibration = IGameInfo.VIBRATION.ON;
					break;
			}
			// Must run after the switches above because it reads the final tutorial value they
			// produce.
			switch(IGameInfo.igameInfo._tutorial)
			{
			case IGameInfo.TUTORIAL.ON:
				GameObject.Find("GAMEWORLD").GetComponent<Tutorial>().enabled =true;
				break;
			case IGameInfo.TUTORIAL.OFF:
				GameObject.Find("GAMEWORLD").GetComponent<Tutorial>().enabled =false;
				break;
			}
		}
		void Start () {
		_winLine = GameObject.Find("WIN_LINE");
			switch(IGameInfo.igameInfo._gamemode)
			{
			case IGameInfo.GAMEMODE.QUICK:
				quick_race_setup();
				break;
			case IGameInfo.GAMEMODE.CAREER:
				career_race_setup();
				break;
			}
			
			_raceResult = RACERESULT.EVALUATION;
		}
		void Update () {
			switch(_gamePlayState)
			{
			case GAMEPLAYSTATE.RUNNING:
				// Forcing the scale back to 1 on every running frame is what undoes a pause.
				Time.timeScale = 1;
				update();
				break;
			case GAMEPLAYSTATE.PAUSE:
				if(isQuittingToMenu == false)
					Time.timeScale = 0;
				break;
			}
		}
	
		void update()
		{
			if(JohnPlayer.johnPlayer._gameState == JohnPlayer.GAMESTATES.PRELAUNCH){
				// The fade overlay is hidden while the player is in PRELAUNCH.
				_fadeout.SetActive(false);
			}

			if(_gameState == GAMESTATES.RACEEND){

				if(!_register){
					Acheivements();
					_register = true;
				}

				if(IGameInfo.igameInfo._tutorial == IGameInfo.TUTORIAL.ON){				
					if(PlayerPrefs.GetInt("Tutorial") == 0){
						PlayerPrefs.SetInt("Tutorial",1);
						PlayerPrefs.Save();				
					}

					if(shaketutorial && PlayerPrefs.GetInt("ShakeTutorial") == 0){
						PlayerPrefs.SetInt("ShakeTutorial",1);
						PlayerPrefs.Save();
					}						
				}
				// Switching to FADEOUT means this block runs on one frame only; the engine sound
				// stops and FadeIn is swapped for Fadeout.
				_gameState = GAMESTATES.FADEOUT;
				SFXManager._sfxManager.Engine.Stop();
				_fadeout.SetActive(true);
				_fadeout.GetComponent<FadeIn>().enabled = false;
				_fadeout.GetComponent<Fadeout>().enabled = true;
			}

			if(JohnPlayer.johnPlayer._gameState == JohnPlayer.GAMESTATES.WINLINE || AiPlayer.aiPlayer._gameState == AiPlayer.GAMESTATES.WINLINE){
				// The result is fixed on the first WINLINE frame, and later frames return here, so
				// the winner never changes.
				if(_raceResult != RACERESULT.EVALUATION) return;
				// Whoever is further along z on that frame wins, and equal z counts as LOSE; for
				// example, player 1801 and AI 1799.5 gives WIN.
				if(JohnPlayer.johnPlayer.transform.position.z > AiPlayer.aiPlayer.transform.position.z){
					_raceResult = RACERESULT.WIN;
				}
				else{
					_raceResult = RACERESULT.LOSE;
				}
				if(UpperHud.Instance){
					UpperHud.Instance.ShowStatus(_raceResult == RACERESULT.WIN ? "YOU WON" : "YOU LOST");
				}
			}
			// Nothing is written to raceResult until a winner is known.
			if (_raceResult == RACERESULT.EVALUATION) { return; }
				switch(_raceResult)
				{
				case RACERESULT.WIN:
					PlayerPrefs.SetString("raceResult","win");
					break;
				case RACERESULT.LOSE:
					PlayerPrefs.SetString("raceResult","lose");
					break;
				}
				PlayerPrefs.Save();
		

		}
			
	
		
		void quick_race_setup()
		{
			// Quick races always use a quarter mile of 1800 units.
			_trackLength = 1800f;
			_tracks = TRACKS.QUADMILE;
			SetupTrack(_trackLength); 
		}
		void career_race_setup()
		{
			_trackLength = AiPlayer.aiPlayer._aip._trackLength;
			SetupTrack(_trackLength);
			// These are exact float comparisons, so any other length leaves _tracks at its
			// previous value.
			if(_trackLength == 1200f){
				_tracks = TRACKS.HALFMILE;
			}
			if(_trackLength == 1800f){
				_tracks = TRACKS.QUADMILE;
			}
			if(_trackLength == 2400f){
				_tracks = TRACKS.MILE;
			}
		}
	
		void SetupTrack(float length)
		{
			_world = Instantiate(_environment[0],transform.position, Quaternion.identity) as GameObject;
			// The offset is set before parenting to GAMEWORLD, so it acts as a world position, and
			// reparenting keeps that world position.
			_world.transform.localPosition = new Vector3(13f, -0.2f, 400f);
						_world.transform.parent = GameObject.Find("GAMEWORLD").transform ;
			_world.gameObject.layer = 16;	
			// The finish line is START_LINE plus length along +z; for example, a start at z 10
			// with length 1800 puts the finish at z 1810.
			GameObject.Find("WIN_LINE").transform.position = Vector3.forward * length + GameObject.Find("START_LINE").transform.position;
		}

		private void Acheivements()
		{
			// A win increments streak (3 becomes 4), and any other result resets it to 0.
			if(_raceResult == RACERESULT.WIN)
			{
				if(PlayerPrefs.GetInt("firstRace") == 0){
					PlayerPrefs.SetInt("firstRace",1);
				}
				int streak = PlayerPrefs.GetInt("streak");	
				streak += 1;
				
				PlayerPrefs.SetInt("streak",streak);

			}
			else{

				PlayerPrefs.SetInt("streak", 0);
			}
			
		
			// quickComplete counts every finished quick race, whether won or lost.
			if(IGameInfo.igameInfo._gamemode == IGameInfo.GAMEMODE.QUICK)
			{
				int quickRace = PlayerPrefs.GetInt("quickComplete");
				quickRace+=1;
				PlayerPrefs.SetInt("quickComplete",quickRace);
			}
			PlayerPrefs.Save();
		}
	}

}

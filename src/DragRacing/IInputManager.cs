/*
 * Turns player input into JohnPlayer state changes and shift flags. OnGUI handles taps: a press or
 * drag, acted on once until release, is raycast from hudcamera against layers 8, 9 and 10 to start
 * the launch, request a gear shift or fire nitro. In accelerometer mode, update compares device
 * acceleration between frames and treats a sharp change on z as the matching action. _gearShift,
 * _nitroShift and acc_ongame_shift are set true here and are not cleared in this code.
 */
using UnityEngine;


namespace DragRacing
{
	public class IInputManager : MonoBehaviour {
		public static IInputManager _Iinput;	
		
		/// <summary>
		/// Latch that blocks repeated actions during one hold; only MouseUp clears it.
		/// </summary>
		public bool _istouchdown;

		public bool touch;

		public bool _gearShift;
		
		public bool _nitroShift;

		public bool acc_ongame_shift;
		
		/// <summary>
		/// Shake cooldown flag; each accepted shake clears it and Invoke("control", 0.5f) sets it
		/// again half a second later.
		/// </summary>
		public bool accelerometer_control;
		
		private Vector3 previous_acc;
		
		private Vector3 after_acc;

		public Camera hudcamera;

		void Awake(){
			if(_Iinput == null)
			{
				_Iinput = this;
			}
				
		}
		void Start () {
		accelerometer_control = true;
		}
		
		// Update is called once per frame
		void Update () {
			// Accelerometer input is sampled only while running, or whenever the tutorial is on.
			switch(IGameManager.igameManager._gamePlayState)
			{
			case IGameManager.GAMEPLAYSTATE.RUNNING:
				update();
				break;
			case IGameManager.GAMEPLAYSTATE.PAUSE:
					break;
			}
			if(IGameInfo.igameInfo._tutorial == IGameInfo.TUTORIAL.ON)
			update();
		}
		
		void OnGUI(){
			

			// In ANIMATION, a tap anywhere skips to IDLE; in IDLE, touch mode needs a hit on layer
			// 8 to enter PRELAUNCH.
			if(Event.current.type == EventType.MouseDown && !_istouchdown){
				touch = true;
				switch(JohnPlayer.johnPlayer._gameState)
				{
				case JohnPlayer.GAMESTATES.ANIMATION:
					JohnPlayer.johnPlayer._gameState = JohnPlayer.GAMESTATES.IDLE;
					break;
				case JohnPlayer.GAMESTATES.IDLE:
					if(IGameInfo.igameInfo._inputtype == IGameInfo.INPUTTYPE.TOUCH && Raycasting(8))
					{
						JohnPlayer.johnPlayer._gameState = JohnPlayer.GAMESTATES.PRELAUNCH;
					}
					break;
				case JohnPlayer.GAMESTATES.ONGAME:
					if( IGameInfo.igameInfo._inputtype == IGameInfo.INPUTTYPE.TOUCH && Raycasting(9))
					{
						_gearShift = true;
					}
					// The nitro button on layer 10 works in either input type.
					if(Raycasting(10))
						_nitroShift = true;
					break;
				}
				_istouchdown = true;
			}

			if(Event.current.type == EventType.MouseDrag && !_istouchdown){
				touch = true;
				switch(JohnPlayer.johnPlayer._gameState)
				{
				case JohnPlayer.GAMESTATES.ANIMATION:
					JohnPlayer.johnPlayer._gameState = JohnPlayer.GAMESTATES.IDLE;
					break;
				case JohnPlayer.GAMESTATES.IDLE:
					if(IGameInfo.igameInfo._inputtype == IGameInfo.INPUTTYPE.TOUCH && Raycasting(8))
					{
						JohnPlayer.johnPlayer._gameState = JohnPlayer.GAMESTATES.PRELAUNCH;
					}
					break;
				case JohnPlayer.GAMESTATES.ONGAME:
					if( IGameInfo.igameInfo._inputtype == IGameInfo.INPUTTYPE.TOUCH && Raycasting(9))
					{
						_gearShift = true;
					}
					if(Raycasting(10))
						_nitroShift = true;
					break;
				}
				_istouchdown = true;
			}
			
			
			if(Event.current.type == EventType.MouseUp){
				_istouchdown = false;
				touch = false;
			}
		}

		bool Raycasting(int layermask)
		{
			// While the pause menu is showing, every HUD raycast misses, so taps do nothing behind
			// it.
			if (IGameManager.igameManager.IsPauseShowing) { return false; }
			Ray ray = hudcamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			// Turns the layer index into a bit mask, so layer 9 gives 512; the ray only reaches 5
			// units from the HUD camera.
			int layerMask = 1 << layermask;
			
			if(Physics.Raycast(ray, out hit, 5f, layerMask))
				return true;
			return false;

		}
		
		void control()
		{
			accelerometer_control = true;
		}
		
		void update()
		{
			if(IGameInfo.igameInfo._inputtype == IGameInfo.INPUTTYPE.TOUCH) return;
			 after_acc = new Vector3(Input.acceleration.x, Input.acceleration.y, Input.acceleration.z);
		switch(JohnPlayer.johnPlayer._gameState)
		{
		case JohnPlayer.GAMESTATES.IDLE:
			// A shake is a change of 0.5 or more in z acceleration between consecutive frames; for
			// example, 0.1 to 0.7 is 0.6 and counts.
			if(Mathf.Abs(previous_acc.z-after_acc.z) >= 0.5f && accelerometer_control)
			{
				JohnPlayer.johnPlayer._gameState = JohnPlayer.GAMESTATES.PRELAUNCH;
				accelerometer_control = false;
				Invoke("control",0.5f);
			}
			break;
		case JohnPlayer.GAMESTATES.PRELAUNCH:
			// A shake in PRELAUNCH launches only once the manager is in RACESTART; earlier shakes
			// are ignored.
			if(Mathf.Abs(previous_acc.z-after_acc.z) >= 0.5f && accelerometer_control && IGameManager.igameManager._gameState == IGameManager.GAMESTATES.RACESTART)
			{
				JohnPlayer.johnPlayer._gameState = JohnPlayer.GAMESTATES.ONLAUNCH;
				accelerometer_control = false;
				Invoke("control",0.5f);
			}
			break;
		case JohnPlayer.GAMESTATES.ONGAME:
			if(Mathf.Abs(previous_acc.z-after_acc.z) >= 0.5f && accelerometer_control)
			{
				acc_ongame_shift = true;
				accelerometer_control = false;
				Invoke("control",0.5f);
			}
			break;
		}
		// The current sample is kept so the next frame compares against it.
		previous_acc = after_acc;	

		}
		
	}
}

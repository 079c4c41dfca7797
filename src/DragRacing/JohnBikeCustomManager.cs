/*
 * Builds the player's bike under JohnPlayer.johnPlayer from strings. loadbike maps the basic type
 * name to a BASIC_BIKE_TYPES value, then loadprefab spawns the model prefab and its dust and nitro
 * particles from Resources. Finally, loadbike installs the animation set chosen by bike.
 * Unrecognized basic or bike strings leave the type or animations unchanged.
 */
using UnityEngine;

namespace DragRacing
{
	public class JohnBikeCustomManager : MonoBehaviour {
		public static JohnBikeCustomManager _jbikecustom;
		void Awake(){
			if(_jbikecustom == null)
			{
				_jbikecustom = this;
			}
		}
		
		void Start () {
		
		}
		
		void Update () {
		
		}
		
		public void loadbike(string basic, string bike, string bikename, GameObject bike_obj, GameObject dust_obj, GameObject dust1_obj, GameObject nitro_obj){
			switch(basic)
			{
			case "RAJPUTANA":
				JohnPlayer.johnPlayer._basicBikeTypes = JohnPlayer.BASIC_BIKE_TYPES.RAJPUTANA;
				break;
			case "SPORT":
				JohnPlayer.johnPlayer._basicBikeTypes = JohnPlayer.BASIC_BIKE_TYPES.SPORTS;
				break;
			}
			
			string dust_path = "Particles/dust_001";
			string nitro_path = "Particles/Fire_Pup";
			
			// For example, bikename "CBR" loads "FinalBikes/CBRB" from a Resources folder.
			string bike_path = "FinalBikes/"+bikename+"B";
			
			
			// The model and particles are spawned before the animation set is installed.
			loadprefab(bike_path, bike_obj, dust_path, nitro_path, dust_obj, dust1_obj, nitro_obj);
			switch(bike)
			{
			case "RAJ_MID":
				JohnPlayer.johnPlayer.Install_Animations_RAJPUTANA_MID();
				break;
			case "NINJA":
				JohnPlayer.johnPlayer.Install_Animations_NINJA();
				break;
			case "RAJ_SHORT":
				JohnPlayer.johnPlayer.Install_Animations_RAJPUTANA_SHORT();
				break;
			case "RAJ_LONG":
				JohnPlayer.johnPlayer.Install_Animations_RAJPUTANA_LONG();
				break;
			case "CBR":
				JohnPlayer.johnPlayer.Install_Animations_CBR();
				break;
			case "VMAX":
				JohnPlayer.johnPlayer.Install_Animations_VMAX();
				break;
			}
			
			
		}
		
		public void loadprefab(string bike_path, GameObject b_obj, string dust_path, string nitro_path, GameObject dust, GameObject dust1, GameObject nitro){
			
			
			// Spawned at the player's position and parented to the player, so it moves with the
			// player.
			b_obj = Instantiate(Resources.Load(bike_path),JohnPlayer.johnPlayer.transform.position, Quaternion.identity) as GameObject;
			b_obj.transform.parent = JohnPlayer.johnPlayer.transform;
			
			
			dust = Instantiate(Resources.Load(dust_path), JohnPlayer.johnPlayer.transform.position, Quaternion.identity) as GameObject;
			// Particle placement depends on the prefab hierarchy: child 0 of the root, then child
			// 0, 2 or 3 of that, then its child 0. A prefab missing these children makes GetChild
			// throw.
			dust.transform.parent = b_obj.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform;
			// Emission starts switched off, so no dust is shown when the bike loads.
			dust.GetComponent<ParticleEmitter>().emit = false;
			
			
			dust1 = Instantiate(Resources.Load(dust_path), JohnPlayer.johnPlayer.transform.position, Quaternion.identity) as GameObject;
			dust1.transform.parent = b_obj.transform.GetChild(0).transform.GetChild(2).transform.GetChild(0).transform;
			dust1.GetComponent<ParticleEmitter>().emit = false;
			
			
			// The nitro flame goes under child 3 of the first child, with its emitter also off.
			nitro = Instantiate(Resources.Load(nitro_path), JohnPlayer.johnPlayer.transform.position, Quaternion.identity) as GameObject;
			nitro.transform.parent = b_obj.transform.GetChild(0).transform.GetChild(3).transform.GetChild(0).transform;
			nitro.GetComponent<ParticleEmitter>().emit = false;
		}
	}
}

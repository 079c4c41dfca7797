/*
 * Loads fielder placement presets from a JSON text resource into a lazily created singleton and
 * applies them to every object tagged Fielder. The constructor loads all presets once.
 * FieldingSetUp copies each stored position and Y rotation onto the fielder at the same index, and
 * LookAt turns each fielder toward a fixed point at the fielder's own height.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class Presets {
	
	[SerializeField]
	public enum PresetType {
		P1,
		P2,
		P3,
		P4,
		P5,
		P6,
		P7,
		P8,
		P9,
		P10,
		P11,
		P12
	}
	
	private class FielderProp {
		public Vector3 position;
		public float Orientation;
	}
	
	private static Presets _instance = null;
	
	private Dictionary<PresetType, List<FielderProp>> presets = new Dictionary<PresetType, List<FielderProp>>();
	private string fileName = "Presets/PresetList";
	
	public static Presets Instance{
		get{
			if(_instance==null){
				_instance=new Presets();
			}
			return _instance;
		}
	}
	private Presets(){
		LoadAllPresets();
	}
	
	public void FieldingSetUp(PresetType type){
		GameObject[] fielders = GameObject.FindGameObjectsWithTag("Fielder");
		for (int i = 0; i < fielders.Length; i++) {
			// Fielders are matched to preset entries by the order FindGameObjectsWithTag returns
			// them. Each preset holds 10 entries, so more than 10 tagged fielders, or a preset
			// missing from the dictionary, throws.
			fielders[i].transform.position = presets[type][i].position;
			Vector3 temp  = fielders[i].transform.localEulerAngles;
			temp.y = presets[type][i].Orientation;
			fielders[i].transform.localEulerAngles = temp;
		}
	}
	
	
	public void Save(PresetType type){
		
	}
	public void LookAt(){
		GameObject[] fielders = GameObject.FindGameObjectsWithTag("Fielder");
		Vector3 target = new Vector3 (-8.38f, 0, -2.05f); 
		
		for (int i = 0; i < fielders.Length; i++) {
				GameObject f = fielders[i];
				// Copying the fielder's own height keeps the target level, so the fielder turns
				// only about Y.
				target.y = f.transform.position.y;
				f.transform.LookAt (target);
		}
	}

	public void LoadAllPresets() {
		// Clearing first lets a repeat call rebuild the dictionary, since Add throws on duplicate
		// keys.
		presets.Clear ();
		TextAsset text = Resources.Load<TextAsset> (fileName);
		
		// If the resource is missing, the dictionary stays empty.
		if (text != null) {
			JSONNode rootNode = JSON.Parse (text.text);
			int count = System.Enum.GetNames(typeof(PresetType)).Length;

			for (int i = 0; i < count; i++) {
				// Relies on enum values running from 0 to count-1, so i = 2 gives P3 and reads the
				// JSON key "P3".
				PresetType type = (PresetType)i;
				string presetName = type.ToString ();
				JSONNode preset = rootNode [presetName];
				List<FielderProp> fp = new List<FielderProp> ();
				// Reads exactly the first 10 Fielders entries of each preset.
				for (int j = 0; j < 10; j++) {
					JSONNode f = preset ["Fielders"] [j];
					FielderProp p = new FielderProp ();
					p.position = new Vector3 (f ["Position"] [0].AsFloat, f ["Position"] [1].AsFloat, f ["Position"] [2].AsFloat);
					p.Orientation = f ["Orientation"].AsFloat;
					fp.Add(p);
				}
				presets.Add (type, fp);
			}
		}
	}

}

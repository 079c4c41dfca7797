using UnityEngine;
using Privador;

/// <summary>
/// Tags a GameObject with a nation for other scripts to read.
/// </summary>
public class CheckNation : MonoBehaviour {
    public Privador.GameConsts.Enums.Nation Objectnation;

    // Use this for initialization
    void Start () {
	   
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

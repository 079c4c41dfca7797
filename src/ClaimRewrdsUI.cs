using UnityEngine;
using Privador.UI;

/// <summary>
/// Screen with no behavior of its own beyond UIScreen.
/// </summary>
public class ClaimRewrdsUI : UIScreen
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

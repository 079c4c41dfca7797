/*
 * Plays the sprite array once on this object's Image, showing a new frame every 0.1 seconds
 * through a repeating invoke, then resets to the first frame; disabling the object stops playback.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimCustomzied : MonoBehaviour {

	public Sprite[] spritesList;
	Image image;
	int index;

	// Use this for initialization
	void Start ()
	{
		image = this.GetComponent<Image> ();
	}

	void OnDisable()
	{
		StopInvokeCall ();
	}
	
	public void StartAnimation()
	{
		if( spritesList != null && spritesList.Length > 0 )
		{
			index = 0;
			InvokeRepeating ("SetImage", 0.0f, 0.1f);
		}
	}

	void SetImage()
	{
		if( spritesList != null && spritesList.Length > index )
		{
			image.sprite = spritesList [index];
				
			index++;
			if (index == spritesList.Length) 
			{
				StopInvokeCall ();
				// Once the last frame has been shown, the first frame is put back on display.
				image.sprite = spritesList[0];
			}
		}
	}

	void StopInvokeCall()
	{
		CancelInvoke ();
	}
}

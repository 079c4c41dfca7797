/*
 * Pins its RectTransform to the world position recorded in Start, reapplying it every frame and
 * whenever CircularScroll calls AlignAtCenter, so it stays put while the content scrolls.
 */
using UnityEngine;
public class CircularStatic : MonoBehaviour {
	RectTransform rectTransform;
	RectTransform parentTransform;
	Vector3 initPos;
	// Use this for initialization
	void Start () {
		rectTransform = GetComponent<RectTransform> ();
		parentTransform = transform.parent.GetComponent<RectTransform> ();
		initPos = rectTransform.position;

	}
	
	public void AlignAtCenter()
	{
		if (rectTransform == null)
			return;
		rectTransform.position = initPos;
	}
	void Update () {
		AlignAtCenter ();
	}
}

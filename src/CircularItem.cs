/*
 * Wraps an item's RectTransform for code that places and scales items: sizes are reported with the
 * uniform scale applied, and scaling also sets the alpha of the first child Text. The
 * RectTransform is cached in OnEnable, so the getters need the object to have been enabled once.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircularItem : MonoBehaviour {
	private RectTransform rect;
	private Text progressiveAlphaText;
    
    // Use this for initialization
    void OnEnable () {
		rect = GetComponent<RectTransform>();
	}

	void Start() 
	{
		progressiveAlphaText = GetComponentInChildren<Text>();
	}

	/// <summary>
	/// Uses localScale.x as the uniform factor; for example, a rect 200 wide at scale 0.5 reports
	/// 100.
	/// </summary>
	public float GetScaledWidth() {
		return rect.rect.width * GetScale();
	}
	
	public float GetScaledHeight() {
		return rect.rect.height * GetScale();
    
	}

	public RectTransform GetRect() {
		return rect;
	}

	public Vector3 GetPosition() {
		return rect.position;
	}

	public Vector3 GetLocalPosition() {
		return rect.localPosition;
	}

	public float GetScale() {
		return rect.localScale.x;
	}

	public void SetScale(float scale) {
		rect.localScale = new Vector3(scale, scale, scale);
		// The text is found in Start, so a call before Start scales the rect but leaves the text
		// alone; the same scale value is passed on as the alpha.
		if(progressiveAlphaText)
			GlobalHelper.SetAlpha(progressiveAlphaText,scale);
	}

	public Vector3 ScreenPoint() {
		// Returns the item's world-space position.
		return rect.position;
	}

	/// <summary>
	/// The Vector2 converts to a Vector3 with z set to 0.
	/// </summary>
	public void SetPosition(float x, float y) {
		rect.localPosition = new Vector2(x,y);
	}

	public float GetWidth() {
		return rect.rect.width;
	}

	public float GetHeight() {
		return rect.rect.height;
	}
}

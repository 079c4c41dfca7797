/*
 * Turns a ScrollRect's content into an endlessly wrapping carousel. Init instantiates the prefabs
 * under the child named by _objName, once or twice, and lays them out along the scroll axis. As
 * content moves, UpdateItems compares its position with prevScrollPos and moves the item that left
 * one edge to the opposite end, keeping intialOrder in spatial order. ScaleItems shrinks items by
 * their distance from the centre, and ReOrderItems sorts sibling order by scale so the largest
 * item is drawn on top and becomes currentHighlighted. Once the user releases and velocity drops
 * below forceStopVel, Update stops the ScrollRect, animates the highlighted item to the centre and
 * recolours highlight and text children.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Linq;
using UnityEngine.Events;
using Privador.UI;

/// <summary>
/// Awake, OnEnable and CheckScrollProperties all fetch the ScrollRect from this same GameObject.
/// </summary>
[RequireComponent(typeof(ScrollRect))]

public class CircularScroll : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
{
	//	Public
	public List<GameObject> itemPrefabs;	//	List of prefabs to control.
	/// <summary>
	/// Added after every item in ResetItems and when an item wraps; a negative value makes
	/// neighbours overlap.
	/// </summary>
	public float offset = -10;				//	Spacing between items
	public float resistanceFactor = 0.98f;
	public float stopThreashold = 0.01f;
	public bool duplicate;
	public int SizeDelataVal = 300;
	public float scaleFactor = 1;			//	Maxscale variation.
	public bool scaleDownItemsOnScorll = true;
	public bool isVertical = false;
	/// <summary>
	/// Absolute velocity along the scroll axis below which Update stops the ScrollRect and starts
	/// snapping to the highlighted item.
	/// </summary>
	public float forceStopVel = 100;
	/// <summary>
	/// Name of the child Init looks up; items are parented to it, and its anchoredPosition is what
	/// the ScrollRect and the snap animation move.
	/// </summary>
	public string _objName = "Content";
	//	Private
	private ScrollRect scroll;                      //	ScrollRect instance
	/// <summary>
	/// World position of the content at the end of the previous Update pass; the sign of the
	/// difference picks the wrap direction.
	/// </summary>
	private Vector3 prevScrollPos;                  //	Used for motion calculations
	private Rect tuchR;								//	Rectangle used ot check if object in touch
	private RectTransform touchRect;                //	Rectangle used ot check if object in touch
	private RectTransform contentRect;
	[SerializeField]
	private CircularItem[] intialOrder;
	[SerializeField]
	private CircularItem[] ActualOrder;
	/// <summary>
	/// Scratch buffer, the same length as intialOrder, used to rotate it.
	/// </summary>
	private CircularItem[] arrayHolder;
	float timer;
	[SerializeField]

	CircularItem currentHighlighted;                //	last visited item reference
	Vector3[] arrCorners;
	CircularStatic layer;
	private float minimum;
	private float maximum;
	/// <summary>
	/// Set by Init; until then Update neither wraps nor snaps.
	/// </summary>
	bool Scrollcheck=false;
	bool isDragging;
	/// <summary>
	/// Snap animation state: runs from initPos to lerpDt while timer goes from 0 to 1.
	/// </summary>
	bool isLerpStart;
	Vector2 lerpDt;
	Vector2 initPos;
	float lerpDist;
	public CircularItem[] items;
	public bool _TextFadeAway=false;
	public bool ChangeTextColor=false;
	/// <summary>
	/// Returns ActualOrder, so callers get creation order rather than the current spatial order.
	/// </summary>
	public CircularItem[] IntialOrder {

		get{ return  ActualOrder;}	
	}



	/// <summary>
	/// Unrestricted movement lets the content travel without limit while items are wrapped around
	/// it, instead of being pulled back to the content bounds.
	/// </summary>
	void CheckScrollProperties()
	{
		//This scroll sets - the Movement to Unrestricted
		//				   - the Scroll direction from isVertical

		ScrollRect scrollRect = GetComponent<ScrollRect>();
		scrollRect.movementType = ScrollRect.MovementType.Unrestricted;
		if (isVertical)
		{
			scrollRect.vertical = true;
			scrollRect.horizontal = false;
		}

		else
		{
			scrollRect.vertical = false;
			scrollRect.horizontal = true;

		}

	}
	private void Awake()
	{
		
		CheckScrollProperties();
		//	Cache RectTranform andScrollRect
		touchRect = GetComponent<RectTransform>();
		// The listener makes every content movement run UpdateItems and recentre the layer.
		scroll = GetComponent<ScrollRect>();
		//	Make sure the OnScrollChanged is called on scroll happen
		scroll.onValueChanged.AddListener(OnScrollChanged);

	}


	private void Start()
	{
		// Builds the carousel if there are prefabs to spawn or items already under this object.
		CheckItemAdded();
	}






	/// <summary>
	/// Only logs the ScrollRect state; it changes nothing.
	/// </summary>
	private void OnEnable()
	{
		ScrollRect scrollRect = GetComponent<ScrollRect>();
		if (scrollRect == null)
			Debug.LogError("SCROLL RECT IS NULL");
		else
		{
			Debug.Log("Scroll Rect IsHorizontal: " + scrollRect.horizontal);
			Debug.Log("Scroll Rect is Enabled " + scrollRect.enabled);
		}
	}




	public void CheckItemAdded()
	{
		items = this.GetComponentsInChildren<CircularItem>();
		if (itemPrefabs.Count > 0 || items.Length > 0)
		{
			Init();
		}
	}



	public void OnScrollChanged(Vector2 pos)
	{
		//	Update content in scroll based on the scroll rect scroll.	
		UpdateItems();
		if (layer)
		{
			layer.AlignAtCenter();
		}
	}



	/// <summary>
	/// Destroyed children stay in the hierarchy until the end of the frame. Clearing
	/// currentHighlighted makes Update skip all work until items are aligned again.
	/// </summary>
	public void ClearAll()
	{
		itemPrefabs.Clear();          
		CircularItem[] c1 = GetComponentsInChildren<CircularItem>();
		if (c1 != null) {
			for (int i = 0; i < c1.Length; i++) {
				Destroy (c1 [i].gameObject);            
			}
		}
		currentHighlighted = null;
	}



	private void Init()
	{
		
		// The screen is captured once, so every button created here reports to this screen even
		// after the current screen changes.
		UIScreen currentScreen = UIScreenManager.Instance.GetCurrentScreen();
		Scrollcheck = true;
		contentRect = GlobalHelper.FindChildGameObject(this.transform, _objName, true).GetComponent<RectTransform>();

		foreach (var go in itemPrefabs)
		{
			GameObject temp2 = Instantiate(go);
			// Removes the suffix Instantiate adds, so instance names match their prefab names.
			temp2.name = temp2.name.Replace("(Clone)", string.Empty);
			temp2.transform.SetParent(contentRect.transform);
			UnityEngine.UI.Button btn = temp2.GetComponent<UnityEngine.UI.Button>();

			if (btn != null)
			{
				//	Add manage button callbacks
				btn.onClick.AddListener(() =>
				{
					currentScreen.OnClick(btn);
				});
			}
		}

		// Adds a second copy of every prefab, doubling the number of items in the ring.
		if (duplicate)
		{
			foreach (GameObject go in itemPrefabs)
			{
				GameObject temp2 = Instantiate(go);
				temp2.name = temp2.name.Replace("(Clone)", string.Empty);
				temp2.transform.SetParent(contentRect.transform);
				UnityEngine.UI.Button btn = temp2.GetComponent<UnityEngine.UI.Button>();
				if (btn != null)
				{
					//	Add manage button callbacks
					btn.onClick.AddListener(() =>
					{
						currentScreen.OnClick(btn);
					});
				}
			}
		}
		// Captured before alignment reorders the items array.
		ActualOrder = GetComponentsInChildren<CircularItem>();
		AllignItems();
		// AllignItems has already set currentHighlighted through ScaleItems and ReOrderItems, so
		// this pass can wrap items and recentre the layer.
		OnScrollChanged(Vector2.zero);

	}
	/// <summary>
	/// Rebuilds the item arrays from the current children; with no children it returns and keeps
	/// the previous arrays.
	/// </summary>
	public void AllignItems()
	{
		items = GetComponentsInChildren<CircularItem>();

		if (items.Length == 0)
			return;

		// The CircularStatic child is kept in sibling order just below the topmost item.
		layer = GetComponentInChildren<CircularStatic>();

		intialOrder = new CircularItem[items.Length];
		arrayHolder = new CircularItem[items.Length];
		System.Array.Copy(items, intialOrder, items.Length);

		arrCorners = new Vector3[4];
		touchRect.GetWorldCorners(arrCorners);
		tuchR = new Rect(arrCorners[0], touchRect.rect.size);
		ResetItems();

	}



	public void OnBeginDrag(PointerEventData data)
	{
		// While dragging, Update starts no snap and cancels one in progress.
		isDragging = true;


	}

	public void OnDrag(PointerEventData data)
	{
		isDragging = true;	
	}

	public void OnEndDrag(PointerEventData data)
	{
		isDragging = false;	
	}

	// Implementation of IScrollHandler interface
	public void OnScroll(PointerEventData eventData)
	{
		if (layer)
		{
			layer.AlignAtCenter();
		}
	}



	public GameObject GetHighlightedItem()
	{
		// Requires an earlier alignment pass with at least one item, otherwise currentHighlighted
		// is null.
		return currentHighlighted.gameObject;

	}
	//	Motion : Move First Item to last Positon
	private void MoveFirstToLast ()
	{
		// Wraps when the first item's far edge has passed the viewport's low edge. Example,
		// horizontal: viewport width 800 gives a limit of -400. With item x -600, scaled width 150
		// and content x 0, -450 < -400, so the item moves to the last item's x + width + offset.
		// With last x 300, width 200 and offset -10, that is 490.
		if(intialOrder.Length>1)
		{
			Vector3 lpos = intialOrder[0].GetRect().anchoredPosition;
			if((isVertical==false && (lpos.x + intialOrder[0].GetScaledWidth()+ contentRect.anchoredPosition.x)<touchRect.rect.width * -0.5f) ||
				(isVertical==true && (lpos.y + intialOrder[0].GetScaledHeight()+ contentRect.anchoredPosition.y)<touchRect.rect.height * -0.5f))
			{

				int lastIndex=intialOrder.Length- 1;
				if(isVertical)
				{
						intialOrder [0].SetPosition (intialOrder [0].GetLocalPosition ().x, intialOrder [lastIndex].GetLocalPosition ().y + intialOrder [lastIndex].GetHeight () + offset);
				}
				else
				{
						intialOrder [0].SetPosition (intialOrder [lastIndex].GetLocalPosition ().x + intialOrder [lastIndex].GetWidth () + offset, intialOrder [0].GetLocalPosition ().y);

				}

				// Rotates left by one, so the moved item becomes the last index and spatial order
				// holds.
				System.Array.Copy(intialOrder, 1, arrayHolder, 0, intialOrder.Length - 1);
				arrayHolder[lastIndex] = intialOrder[0];
				arrayHolder.CopyTo(intialOrder, 0);
			}

		}
		// Runs whether or not an item moved. At most one item wraps per call, so large jumps need
		// repeated calls.
		ScaleItems();

	}	

	//	Motion : Move Last Item to first Positon
	private void MoveLastToFirst ()
	{
		if(intialOrder.Length>1)
		{
			int lastIndex=intialOrder.Length- 1;

			Vector3 lpos = intialOrder[lastIndex].GetRect().anchoredPosition;
			// Mirror of MoveFirstToLast: the last item wraps once its position minus its scaled
			// size passes the viewport's high edge.
			if((isVertical==false && (lpos.x - intialOrder[lastIndex].GetScaledWidth() + contentRect.anchoredPosition.x) > touchRect.rect.width * 0.5f) ||
				(isVertical==true && (lpos.y - intialOrder[lastIndex].GetScaledHeight()+ contentRect.anchoredPosition.y) > touchRect.rect.height * 0.5f))
			{
				if(isVertical)
				{
						intialOrder [lastIndex].SetPosition (intialOrder [lastIndex].GetLocalPosition ().x, intialOrder [0].GetLocalPosition ().y - intialOrder [lastIndex].GetHeight () - offset);
				}
				else
				{

					intialOrder [lastIndex].SetPosition (intialOrder [0].GetLocalPosition ().x - intialOrder [lastIndex].GetWidth () - offset, intialOrder [lastIndex].GetLocalPosition ().y);
				}

				// Rotates right by one, so the moved item becomes index 0.
				System.Array.Copy(intialOrder, 0, arrayHolder, 1, intialOrder.Length - 1);
				arrayHolder[0] = intialOrder[lastIndex];
				arrayHolder.CopyTo(intialOrder, 0);
			}

		}
		ScaleItems();
	}

	//	Aligns Items
	private void ResetItems()
	{
		// Starts at the viewport's low edge and places each item at the running sum. Example:
		// width 800, item widths 200 and offset -10 give -400, -210, -20, 170.
		float startPos = (-UIUtil.GetWidth (touchRect)) * .5f;
		if (isVertical) {
			startPos = (-UIUtil.GetHeight (touchRect)) * .5f;
		}
		for (int i = 0; i < items.Length; i++) {
			if (isVertical) {
				items [i].SetPosition(0, startPos);
				startPos += items [i].GetHeight () + offset;
			} else {
				items [i].SetPosition(startPos, 0);
				startPos += items [i].GetWidth () + offset;
			}

		}

		// Each call can wrap one item, filling a gap left at either end of the fresh layout.
		MoveLastToFirst ();
		MoveFirstToLast ();
	}

	//	Scales listItems with respect to their distance to middle point.
	private void ScaleItems()
	{
		// With scaling off, only sibling order and the highlighted item are refreshed.
		if (!scaleDownItemsOnScorll) {
			ReOrderItems ();
			return;
		}
		float scale = 1; 
		for (int i = 0; i < items.Length; i++) {
			Vector3 temp = contentRect.TransformPoint(items[i].GetRect().anchoredPosition);
			temp = touchRect.TransformPoint(temp);
	
			if (isVertical) {
				// Distance from the viewport centre along the axis, truncated to an int. Example:
				// height 600, scaleFactor 1 and Dist 120 give (600-120)/600 = 0.8, which the clamp
				// lifts to 0.9. Every item further than 60 units away ends up at 0.9.
				int Dist = (int)Mathf.Abs(items [i].GetRect ().anchoredPosition.y + contentRect.anchoredPosition.y);
				scale = (touchRect.rect.height * scaleFactor - Dist) / (touchRect.rect.height * scaleFactor);
			} else {
				int Dist = (int)Mathf.Abs(items [i].GetRect ().anchoredPosition.x + contentRect.anchoredPosition.x);
				scale = (touchRect.rect.width * scaleFactor - Dist) / (touchRect.rect.width * scaleFactor);
			}
			scale = Mathf.Clamp (scale, 0.9f, 1f);
			items [i].SetScale (scale);


		}

		ReOrderItems ();
	}

	public CircularItem GetSelectedItem()
	{
		return currentHighlighted;
	}
	//	Rorders the item in order of layers.
	private void ReOrderItems()
	{
		// Sorts ascending by scale; OrderBy is stable, so items with equal scale keep their
		// previous relative order. From here on, items is in draw order, not spatial order.
		List<CircularItem> tempList = items.OrderBy (si => si.GetScale()).ToList();
		items = tempList.ToArray ();
		for (int i = 0; i < items.Length; i++) {
			// The layer takes the last item's slot and that item moves one index above it, so the
			// layer sits directly beneath the highlighted item.
			if (i == items.Length - 1 && layer != null) {
				layer.transform.SetSiblingIndex(i);
				items [i].transform.SetSiblingIndex (i+1);
			} else {
				items[i].transform.SetSiblingIndex(i);
			}
		}
		// The largest, top-drawn item counts as highlighted; among ties, the one sorted last wins.
		currentHighlighted = items[items.Length - 1];
	}
	//	Updates the items on the screen



	private void UpdateItems()
	{



		if (currentHighlighted == null)
			return;			


		// A negative dist means the content moved toward positive x or y, so the last item wraps
		// to the front; a positive dist wraps the first item to the end.
		if (!prevScrollPos.Equals(contentRect.position))
		{
			float dist = 0;
			if (isVertical) {
				dist = prevScrollPos.y - contentRect.position.y;
			} else {
				dist = prevScrollPos.x - contentRect.position.x;
			}

			if (Mathf.Abs (dist) > 0) {
				if (dist < 0) {

					MoveLastToFirst ();
				} else {
					MoveFirstToLast();
				}
			}
		}
	}

	void Update()
	{
		// Which item is at the center.
		if (currentHighlighted == null)
			return;
		if (Scrollcheck == true) {
			UpdateItems ();
			// Dragging cancels the snap. Otherwise timer grows by 10 per unscaled second, so the
			// snap takes about 0.1 s whatever the timeScale, and it ends by setting the exact
			// target.
			if (isLerpStart) {
				if (isDragging){
					isLerpStart = false;
				}
				else{
					timer += Time.unscaledDeltaTime * 10;
					if (timer >= 1) {
						contentRect.anchoredPosition = lerpDt;
						isLerpStart = false;
					}
					else
					{
						contentRect.anchoredPosition = Vector2.Lerp (initPos, lerpDt, timer);
					}
				}
				ScaleItems ();
			} else if(!isDragging) {

				// Runs every idle frame while velocity is under the threshold, not just once after
				// release.
				if ((isVertical == true && Mathf.Abs (scroll.velocity.y) < forceStopVel) ||
					(isVertical == false && Mathf.Abs (scroll.velocity.x) < forceStopVel)) {

					scroll.StopMovement ();


					if (isVertical == false) {

						// This is the highlighted item's offset from the centre. Example: content
						// x 50 and item x 100 give offset 150 and target -100, which puts the item
						// at 0. After the snap the offset is exactly 0, so no new snap starts.
						lerpDt.x = currentHighlighted.GetRect ().anchoredPosition.x + contentRect.anchoredPosition.x;
						if (!lerpDt.x.Equals (0f)) {
							lerpDt.x = contentRect.anchoredPosition.x - lerpDt.x;
							lerpDt.y = contentRect.anchoredPosition.y;
			
							initPos = contentRect.anchoredPosition;
							timer = 0;
							isLerpStart = true;
						}
					} else {
						lerpDt.y = currentHighlighted.GetRect ().anchoredPosition.y + contentRect.anchoredPosition.y;
						if (!lerpDt.y.Equals (0f)) {
							lerpDt.y = contentRect.anchoredPosition.y - lerpDt.y;
							lerpDt.x = contentRect.anchoredPosition.x;

							timer = 0;
							initPos = contentRect.anchoredPosition;
							isLerpStart = true;
						}			
					}
		
					// The HighLight child's alpha is 1 on the highlighted item and 0 on the
					// others; its RGB is kept.
					foreach (CircularItem item in items) {

						if(item == currentHighlighted)
						{
							if(item.transform.Find("HighLight") != null){
								item.transform.Find("HighLight").GetComponent<Image>().color = new Color(item.transform.Find("HighLight").GetComponent<Image>().color.r,item.transform.Find("HighLight").GetComponent<Image>().color.g,item.transform.Find("HighLight").GetComponent<Image>().color.b,1f);

							}
							// Copies the HighLight RGB into the Label with full alpha.
							if(_TextFadeAway && item.transform.Find("Label") != null && item.transform.Find("HighLight") != null){
								item.transform.Find("Label").GetComponent<Text>().color = new Color(item.transform.Find("HighLight").GetComponent<Image>().color.r,item.transform.Find("HighLight").GetComponent<Image>().color.g,item.transform.Find("HighLight").GetComponent<Image>().color.b,1f);
							}
							// The highlighted item's two text children turn black; other items'
							// turn white.
							if (ChangeTextColor && GlobalHelper.FindChildGameObject (item.transform, "OversTxt", true) != null && GlobalHelper.FindChildGameObject (item.transform, "OversTxt_Child", true) != null) {
								GlobalHelper.FindChildGameObject (item.transform, "OversTxt", true).GetComponent<Text> ().color = new Color (0f,0f,0f,1f);
								GlobalHelper.FindChildGameObject (item.transform, "OversTxt_Child", true).GetComponent<Text> ().color = new Color (0f,0f,0f,1f);
							}
						}
						else
						{
							if(item.transform.Find("HighLight") != null){
								item.transform.Find("HighLight").GetComponent<Image>().color = new Color(item.transform.Find("HighLight").GetComponent<Image>().color.r,item.transform.Find("HighLight").GetComponent<Image>().color.g,item.transform.Find("HighLight").GetComponent<Image>().color.b,0f);


							}
							if(_TextFadeAway && item.transform.Find("Label") != null && item.transform.Find("HighLight") != null){
								item.transform.Find("Label").GetComponent<Text>().color = new Color(item.transform.Find("HighLight").GetComponent<Image>().color.r,item.transform.Find("HighLight").GetComponent<Image>().color.g,item.transform.Find("HighLight").GetComponent<Image>().color.b,1f);
							}
							if (ChangeTextColor && GlobalHelper.FindChildGameObject (item.transform, "OversTxt", true) != null && GlobalHelper.FindChildGameObject (item.transform, "OversTxt_Child", true) != null) {
								GlobalHelper.FindChildGameObject (item.transform, "OversTxt", true).GetComponent<Text> ().color = new Color (1f,1f,1f,1f);
								GlobalHelper.FindChildGameObject (item.transform, "OversTxt_Child", true).GetComponent<Text> ().color = new Color (1f,1f,1f,1f);
							}
						}
					}
				}
			}
			// Stored after this frame's work, so the next UpdateItems measures only movement since
			// now.
			prevScrollPos = contentRect.position;
		}
	}
}

/*
 * Fills one toggle row: it sets the row's check and interactable state and writes texts into
 * children named Item0, Item1 and so on, uppercased when the game language is English. It also
 * fades in the children named prop plus each given property value, and sets each star child's
 * sprite from the matching showstar flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;




public class GridTemplate : MonoBehaviour
{
	public GameObject group;
	public int[] Sprites;
	public Sprite StarsOn;
	public Sprite StarsOff;
	void Start()
	{

	}

	void Update()
	{

	}

	public void AssignRow(string[] textList, bool isInteractable, bool isChecked, int[] properties, int[] stars, bool[] showstar)
	{


		gameObject.GetComponent<Toggle>().isOn = isChecked;
		gameObject.GetComponent<Toggle>().interactable = isInteractable;
		for (int s = 0; s < textList.Length; s++)
		{
			GameObject item = GlobalHelper.FindChildGameObject(group.transform, "Item" + s, true);
			if (item != null)
			{
				Text text = item.GetComponent<Text>();
				if (GameManager.Instance.GameTextLanguage==Enums.Language.English)
				{
					text.text = textList[s].ToUpper();
				}
				else 
				{
					text.text = textList[s];	
				}
				
			}
		}
		for (int p = 0; p < properties.Length; p++)
		{
			GameObject pro = GlobalHelper.FindChildGameObject(group.transform, "prop" + properties[p], true);
			if (pro != null)
			{
				// Alpha is only raised to 1 and never reset, so a property shown in one call stays
				// visible if the row is reused.
				pro.GetComponent<CanvasGroup>().alpha = 1;
			}
		}

		for (int s = 0; s < stars.Length; s++)
		{
			GameObject item = GlobalHelper.FindChildGameObject(group.transform, "star" + s, true);
			if (item != null && StarsOn != null && StarsOff != null)
			{
				if (showstar[s])
				{
					item.GetComponent<Image>().sprite = StarsOn;
				}
				else
				{
					item.GetComponent<Image>().sprite = StarsOff;
				}
			}
		}

	}
}

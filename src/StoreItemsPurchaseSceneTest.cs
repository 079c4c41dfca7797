/*
 * Creates one button per StoreManager.StoreItems name from a DummyButton template and colours
 * purchased items green with a Purchased line. At start each button is only checked, while a click
 * first reports a consumed purchase to the StoreManager singleton and then checks again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Privador;

public class StoreItemsPurchaseSceneTest : MonoBehaviour
{
	private void Start()
	{
		string[] names = Enum.GetNames(typeof(StoreManager.StoreItems));
		int listSize = names.Length;
		GameObject itemButton = GlobalHelper.FindChildGameObject(transform,"DummyButton",true);
		GameObject panel = GlobalHelper.FindChildGameObject(transform,"ItemsButtonPanel",true);
		for (int i = 0; i < listSize; i++)
		{
			GameObject newButton = Instantiate<GameObject>(itemButton,panel.transform);
			newButton.name = names[i];
		    newButton.GetComponentInChildren<Text>().text = names[i];
			Button btn = newButton.GetComponent<Button>();
			btn.onClick.AddListener(() => {OnClick(btn);});
			// Passing true skips the consume call, so scene start only reads the current purchase
			// state.
			OnClick(btn,true);

		}

	}

	private void OnClick(Button b,bool isSceneStartCall = false)
	{
		bool ifAlreadyPurchased = false;
		if(!isSceneStartCall)
		{
			// Enum.Parse ignores case when turning the button name back into a StoreItems value,
			// and throws if no member matches.
			SingleTon<StoreManager>.Instance.OnConsumePurchaseSuccessEvent(string.Empty,false,(StoreManager.StoreItems)Enum.Parse(typeof(StoreManager.StoreItems),b.name,true));
		}
		
		ifAlreadyPurchased = SingleTon<StoreManager>.Instance.IsAlreadyPurchased((StoreManager.StoreItems)Enum.Parse(typeof(StoreManager.StoreItems),b.name,true));

		if(ifAlreadyPurchased)
		{
			
			b.gameObject.GetComponent<Image>().color = Color.green;
			// The label is appended to rather than replaced, so it grows by one Purchased line on
			// each check of a purchased item.
			b.gameObject.GetComponentInChildren<Text>().text = (b.gameObject.GetComponentInChildren<Text>().text +"\n Purchased");
		}

	}
}

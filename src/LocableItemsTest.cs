/*
 * Builds one button per OverPackEnum member by cloning a template under a layout panel and
 * labelling it with the member name. Every click goes through OnClick, which then runs
 * RefreshStatus over the whole button list.
 */
using UnityEngine;
using UnityEngine.UI;
using static Privador.ItemsUnlockManager.OversPack;
using System.Collections.Generic;
using static Privador.ItemsUnlockManager;
using System;




public class LocableItemsTest : MonoBehaviour
{
	private List<GameObject> buttons=new List<GameObject>();
	GameObject buttonTemplate;
	GameObject layoutPanel;
	
	void Start ()
	{
		buttonTemplate = GlobalHelper.FindChildGameObject(transform,"Button_Template",true);
		layoutPanel = GlobalHelper.FindChildGameObject(transform,"LayoutPanel",true);
		

		// The type is taken from OverPackEnum.None, so GetNames returns every member name, None
		// included.
		string[] names = Enum.GetNames((OverPackEnum.None).GetType());
		for(int i=0;i<names.Length;i++)
		{
			GameObject newButton = Instantiate<GameObject>(buttonTemplate,layoutPanel.transform);
			newButton.name = names[i];
			GlobalHelper.FindChildGameObject(newButton.transform,"ItemName",true).GetComponent<Text>().text=names[i];
			Button btn = newButton.GetComponent<Button>();
			// btn is declared inside the loop, so each lambda captures its own button, not the
			// last one created.
			btn.onClick.AddListener(() => {OnClick(btn);});
			buttons.Add(newButton);

		}

		RefreshStatus();



	}

	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void OnClick(Button b)
	{
		switch(b.name)
		{
			case "ThreeOvers": break;
			case "FiveOvers": break;
			case "TenOvers": break;
			case "TwentyOvers": break;
			case "ThirtyOvers": break;
			case "FiftyOvers": break;
		}

		RefreshStatus();
	}




	
	private void RefreshStatus()
	{
		for(int i=0;i<buttons.Count;i++)
		{
			int overs=-1;
			// Button names equal enum names. TenOvers through FiftyOvers map to 4 through 7 and
			// None to 0, while ThreeOvers, FiveOvers and any other name keep -1.
			switch(buttons[i].name)
			{
				case "ThreeOvers": break;
				case "FiveOvers": break;
				case "TenOvers": overs=4;break;
				case "TwentyOvers": overs=5;break;
				case "ThirtyOvers": overs=6;break;
				case "FiftyOvers": overs=7;break;
				case "None": overs=0;break;
			}



		}


	}

}

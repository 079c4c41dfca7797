/*
 * Difficulty picker driven by clicked button names: Easy, Medium and Legend open the exhibition
 * screen and store the matching difficulty as a string in InGameManager.GameDifficulty, Settings
 * opens the options screen, and Overs_Block behaves like Medium.
 */
using UnityEngine;
using UnityEngine.UI;

using Privador.UI;

public class Diffuculty : UIScreen
{
    public Diffuculty()
    {
    }


    public override void Awake()
    {
        base.Awake();
      

    }

    public override void Update()
    {
        base.Update();
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        // Medium and Overs_Block both store Normal; names not listed do nothing beyond the base
        // click handling.
        switch(button.name)
        {
            case "Easy": UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Exibition, true);
                        InGameManager.GameDifficulty = UIEnums.DifficultyLevel.Easy.ToString(); break;
            case "Medium": UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Exibition,true); 
                        InGameManager.GameDifficulty = UIEnums.DifficultyLevel.Normal.ToString(); break;
            case "Legend": UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Exibition, true); 
                        InGameManager.GameDifficulty = UIEnums.DifficultyLevel.Legend.ToString(); break;
            case "Settings": UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Options, true);  break;
			case "Overs_Block": UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Exibition, true); 
						InGameManager.GameDifficulty = UIEnums.DifficultyLevel.Normal.ToString(); break;
		}
	}
}

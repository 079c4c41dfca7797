/*
 * Over-count screen: each of the three match-length buttons passes a number to the Button_Click
 * component on the same GameObject and then loads the scene, so the count is set before loading.
 * Settings opens Options, and Difficulty_Block opens the exhibition screen and records Easy in
 * InGameManager.
 */
using Privador.GameConsts;
using Privador.UI;
using UnityEngine.UI;

public class Overs : UIScreen
{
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
        switch (button.name)
        {
            case "One_Over":
                GetComponent<Button_Click>().NoOfOvers(3);
                GetComponent<Button_Click>().LoadScene();
                break;
            case "Three_Overs":
                GetComponent<Button_Click>().NoOfOvers(10);
                GetComponent<Button_Click>().LoadScene();
                break;
            case "Five_Overs":
                GetComponent<Button_Click>().NoOfOvers(20);
                GetComponent<Button_Click>().LoadScene();
                break;
            case "Settings":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Options);
                break;
            case "Difficulty_Block":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.EX_Exibition);
                // Stored as the enum member's name text, for example "Easy".
                InGameManager.GameDifficulty = UIEnums.DifficultyLevel.Easy.ToString();
                break;
        }
    }
}

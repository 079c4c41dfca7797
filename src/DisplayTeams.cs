/*
 * Shows the two competing teams' images and names with a ShowTeams animation, but only in quick
 * play, exhibition or tournament mode and not when heading back to the main menu. Awake caches the
 * child Image, Text and Animator references under the same condition. Start then either fills them
 * from GameManager and makes the canvas group visible or sets its alpha to zero.
 */
using UnityEngine;
using UnityEngine.UI;

using Privador;
using Privador.GameConsts.Enums;

public class DisplayTeams : MonoBehaviour
{
    private Image _teamAImage;
    private Text _teamAName;
    private Image _teamBImage;
    private Text _teamBName;
    private Animator _animator;
    public ResourceItems resourceItems;

    void Awake()
    {
        // When the mode check fails, no references are cached and Start hides the canvas group
        // instead of calling Initialize.
        if(!IsValidToShowTeams())
        {
            return;
        }

        _animator = GetComponent<Animator>();
        _teamAImage = GlobalHelper.FindChildGameObject(transform, "TeamA", true).GetComponent<Image>();
        _teamAName = GlobalHelper.FindChildGameObject(_teamAImage.transform, "TeamName", true).GetComponent<Text>();
        _teamBImage = GlobalHelper.FindChildGameObject(transform, "TeamB", true).GetComponent<Image>();
        _teamBName = GlobalHelper.FindChildGameObject(_teamBImage.transform, "TeamName", true).GetComponent<Text>();
    }

    // Use this for initialization
    void Start()
    {
        if(IsValidToShowTeams())
        {
            Initialize();
            GetComponent<CanvasGroup>().alpha = 1;
        }
        else
        {
            GetComponent<CanvasGroup>().alpha = 0;
        }
    }

    void Initialize()
    {
        if (resourceItems == null)
            return;

        if (_teamAImage)
        {
            // Team values index the sprite array from 1, so a team whose value is 3 uses
            // TeamImages_Edge[2].
            _teamAImage.sprite = resourceItems.TeamImages_Edge[(int)SingleTon<GameManager>.Instance.TeamA - 1];
        }

        if (_teamBImage)
            {
            _teamBImage.sprite = resourceItems.TeamImages_Edge[(int)SingleTon<GameManager>.Instance.TeamB - 1];
        }

        if (_teamAName)
        {
            _teamAName.text = SingleTon<GameManager>.Instance.GetTeamDisplayName(SingleTon<GameManager>.Instance.TeamA);
        }

        if (_teamBName)
        {
            _teamBName.text = SingleTon<GameManager>.Instance.GetTeamDisplayName(SingleTon<GameManager>.Instance.TeamB);
        }

        if (_animator)
        {
            _animator.SetTrigger("ShowTeams");
        }

        
    }

    bool IsValidToShowTeams()
    {
        return (SingleTon<GameManager>.Instance.GameMode == GameMode.QuickPlay || SingleTon<GameManager>.Instance.GameMode == GameMode.Exibition || SingleTon<GameManager>.Instance.GameMode == GameMode.Tournament) && !SingleTon<GameManager>.Instance.comingToMainmenu;
    }
}

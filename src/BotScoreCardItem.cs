/*
 * Represents one leaderboard row. It caches its background, its "Name" and "Score" child texts and
 * its animator, writes a name and score into them, shows the strikeOff child while knocked out,
 * and opens or closes through the "IsOpen" animator bool.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BotScoreCardItem : MonoBehaviour
{
    private Image _bgImage;
    private Text _nameTxt;
    private Text _scoreTxt;

    private Animator _animator;
    private bool isKnockedOut = false;

    /// <summary>
    /// The hash is computed once so SetBool avoids string lookups.
    /// </summary>
    private int IsOpen_AnimID = Animator.StringToHash("IsOpen");

    public bool IsKnockedOut
    {
        get
        {
            return isKnockedOut;
        }
        set
        {
            isKnockedOut = true;
        }
    }

    void Awake()
    {
        _bgImage = GetComponent<Image>();
        _nameTxt = GlobalHelper.FindChildGameObject(transform, "Name", true).GetComponent<Text>();
        _scoreTxt = GlobalHelper.FindChildGameObject(transform, "Score", true).GetComponent<Text>();
        _animator = GetComponent<Animator>();
    }

    private void Start()
    {
        if (_animator)
        {
            _animator.enabled = true;
        }
    }

    public void BlockInfo()
    {
        isKnockedOut = true;
        // The black background lasts only until the next UpdateInfo, which always recolors to
        // green or white.
        _bgImage.color = Color.black;
    }

    public void UpdateInfo(string name, int score, bool isUser = false)
    {
        if (_nameTxt)
        {
            _nameTxt.text = name;
        }

        // The strikeOff child is optional. Its visibility follows the knocked-out flag on every
        // refresh.
        if (GlobalHelper.FindChildGameObject(transform, "strikeOff", true) != null)
            GlobalHelper.FindChildGameObject(transform, "strikeOff", true).SetActive(isKnockedOut);
        if (_scoreTxt)
        {
            _scoreTxt.text = score.ToString();
        }

        // The user's row is green and every other row white.
        if (isUser && _bgImage)
        {
            _bgImage.color = Color.green;
        }
        else if (_bgImage)
        {
            _bgImage.color = Color.white;
        }
    }

    public void OpenOrCoseRec(bool isOpen)
    {
        if (_animator)
        {
            _animator.SetBool(IsOpen_AnimID, isOpen);
        }
    }
}

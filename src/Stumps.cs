using UnityEngine;

/// <summary>
/// A set of stumps. PlayStumps(0) stands them up again; any other value knocks them over.
/// </summary>
public class Stumps : MonoBehaviour
{
    Animator _animator;

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void PlayStumps(int isPlay)
    {
        if (_animator)
        {
            _animator.SetInteger("Play", isPlay);
        }
    }
}

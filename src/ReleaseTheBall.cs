using UnityEngine;

/// <summary>
/// On a bowler: once StartTimer is set, the ball leaves the wrist after releaseTime seconds of the
/// delivery stride. Also holds the wrist and hip points and the fake ball shown in the hand.
/// </summary>
public class ReleaseTheBall : MonoBehaviour
{
    public Transform wristPosTransfrom;
    public Transform HipTransfrom;
    public GameObject fakeBall;
    public float releaseTime = 0.8f;

    bool _startTimer;
    float _elapsed;

    public bool StartTimer
    {
        get { return _startTimer; }
        set
        {
            _startTimer = value;
            _elapsed = 0f;
        }
    }

    void Awake()
    {
        if (wristPosTransfrom == null)
        {
            wristPosTransfrom = transform;
        }
        if (HipTransfrom == null)
        {
            HipTransfrom = transform;
        }
    }

    void Update()
    {
        if (!_startTimer)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        if (_elapsed >= releaseTime)
        {
            StartTimer = false;
            EnableFakeBall(false);
            if (GameMechanics.Instance)
            {
                GameMechanics.Instance.ReleaseTheBall(wristPosTransfrom.position);
            }
        }
    }

    public void EnableFakeBall(bool val)
    {
        if (fakeBall)
        {
            fakeBall.SetActive(val);
        }
    }
}

using UnityEngine;

/// <summary>
/// Watches the ball hit in the hit-sixer mode as it moves: where it peaked (and the flat direction
/// it was travelling then) and where it first came down, which it tells the super sixes mode.
/// </summary>
public class HitSixerModeBattingBall : MonoBehaviour
{
    public bool _peakPointReached;
    public Vector3 _firstPeakPosition;
    public Vector3 _firstGroundedPosition;
    public Vector3 normalVector;
    public float groundHeight = 0.1f;

    Vector3 _lastPosition;
    bool _isGrounded;

    void OnEnable()
    {
        _peakPointReached = _isGrounded = false;
        _lastPosition = transform.position;
    }

    void Update()
    {
        Vector3 pos = transform.position;
        if (!_peakPointReached && pos.y < _lastPosition.y)
        {
            _peakPointReached = true;
            _firstPeakPosition = _lastPosition;
            normalVector = new Vector3(pos.x - _lastPosition.x, 0f, pos.z - _lastPosition.z);
        }
        if (_peakPointReached && !_isGrounded && pos.y <= groundHeight)
        {
            _isGrounded = true;
            _firstGroundedPosition = pos;
            // The super sixes challenge and the camera learn here that the hit has landed.
            if (Privador.GameManager.Instance.GameMode == Privador.GameConsts.Enums.GameMode.HitSixer && SuperSixesModeManager.Instance.HitSixerBallHitTheGround != null)
            {
                SuperSixesModeManager.Instance.HitSixerBallHitTheGround();
            }
        }
        _lastPosition = pos;
    }
}

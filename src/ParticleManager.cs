/*
 * Plays the game's particle effects on request. Awake stores the last-awakened instance for static
 * access. PlayParticles picks an effect by type, places it at the given point unless the type is
 * FOUR or SIX, then activates and plays it. FOUR and SIX also show the UI camera for two seconds.
 * A repeating poll caches whether the last effect other than the bat hit is still playing, and
 * IsParticlePlaying returns that cached flag.
 */
using UnityEngine;
using Privador;
using Privador.GameConsts;

public class ParticleManager : MonoBehaviour
{
    public enum ParticleType
    {
        BAT_HIT, FOUR, FlOWER_POT, SIX, BOWLED, CATCH, BONUS
    }
    /// <summary>
    /// Set in every Awake, so the most recently awakened manager wins. Instance is null until some
    /// Awake has run.
    /// </summary>
    static ParticleManager _instance = null;
    /// <summary>
    /// Last position passed to PlayParticles. PlayFlowerPotParticles reuses it to replay the
    /// flower-pot effect there.
    /// </summary>
    Vector3 _pos;

    /// <summary>
    /// Refreshed every 0.1 s, so it can lag the real effect by up to that long. It also stays false
    /// for the first 2 s, before the first poll.
    /// </summary>
    bool _isParticlePlaying = false;

    public ParticleSystem batHitFx;
    public ParticleSystem[] fourFx;
    public ParticleSystem fourFx_1;
    public ParticleSystem catchFx;
    public ParticleSystem[] sixFx;
    public ParticleSystem bowledFx;
    public ParticleSystem tapParticles;

    public ParticleSystem celebrations;
    public ParticleSystem timerModeScoreParticle;
    public ParticleSystem bonusParticle;

    ParticleSystem _currentFx;

    private void Awake()
    {
        _instance = this;

        if (tapParticles == null)
        {
            // Runs only when no tap effect was assigned in the inspector. It takes the
            // ParticleSystem from a child named "TapParticle".
            tapParticles = GlobalHelper.FindChildGameObject(transform, "TapParticle", true).GetComponent<ParticleSystem>();
        }
    }

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("UpdateForParticles", 2f, 0.1f);
    }

    public static ParticleManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void UpdateForParticles()
    {
        // The bat-hit effect is left out, so it never counts as playing.
        if (_currentFx != null && _currentFx != batHitFx)
            _isParticlePlaying = _currentFx.isPlaying;
        else
            _isParticlePlaying = false;
    }

    public bool IsParticlePlaying()
    {
        return _isParticlePlaying;
    }

    public void PlayTimerModeScoreParticle()
    {
        if (timerModeScoreParticle)
            timerModeScoreParticle.Play();
    }

    public void PlayParticles(ParticleType particle, Vector3 pos, float durationInSec = 0)
    {
        _pos = pos;

        switch (particle)
        {
            case ParticleType.BONUS:
                _currentFx = bonusParticle;
                break;

            case ParticleType.BAT_HIT:
                _currentFx = batHitFx;
                break;

            case ParticleType.FOUR:
                Debug.Log("Four Called");
                // Random.Range on ints excludes the upper bound. With three entries it picks index
                // 0, 1 or 2, and the array needs at least one entry.
                _currentFx = fourFx[Random.Range(0, fourFx.Length)];
                CameraManager.Instance.EnableAdditionalCamera(Enums.CameraID.UICamera, true);
                // Each FOUR or SIX schedules its own stop. An earlier call's stop still turns the
                // UI camera off two seconds after that earlier call, even if a later FOUR or SIX
                // is still showing.
                Invoke("StopUiCamera", 2f);
                break;

            case ParticleType.SIX:
                Debug.Log("Six Called");
                CameraManager.Instance.EnableAdditionalCamera(Enums.CameraID.UICamera, true);
                Invoke("StopUiCamera", 2f);
                _currentFx = sixFx[Random.Range(0, sixFx.Length)];
                break;

            case ParticleType.CATCH:
                _currentFx = catchFx;
                break;

            case ParticleType.BOWLED:
                _currentFx = bowledFx;
                break;

            case ParticleType.FlOWER_POT:
                _currentFx = fourFx_1;
                // Stops and hides the effect after durationInSec. With the default of 0, the stop
                // is scheduled with no delay.
                Invoke("StopFlowerPotParticles", durationInSec);
                break;

            default:
                Debug.LogWarning("<color = red> No Such Particle is available to play");
                break;
        }

        if (_currentFx != null)
        {
            // FOUR and SIX effects keep their scene position, and pos is ignored for them.
            if (particle != ParticleType.FOUR && particle != ParticleType.SIX)
            {
                _currentFx.gameObject.transform.position = pos;
            }
            _currentFx.gameObject.SetActive(true);
            // Passing true also plays the effect's child particle systems.
            _currentFx.Play(true);
        }
    }

    void StopUiCamera()
    {
        CameraManager.Instance.EnableAdditionalCamera(Enums.CameraID.UICamera, false);
    }

    void PlayFlowerPotParticles()
    {
        PlayParticles(ParticleType.FlOWER_POT, _pos, 1.0f);
    }

    void StopFlowerPotParticles()
    {
        fourFx_1.Stop(true);
        fourFx_1.gameObject.SetActive(false);
    }

    public void EnableCelebrationParticles(bool isEnable)
    {
        if (celebrations)
            celebrations.gameObject.SetActive(isEnable);
    }

    public void ShowTapParticle(Vector3 pos, float dis, bool isLoft)
    {
        if (tapParticles)
        {
            Ray ray = CameraManager.Instance.currentCamera.assosiatedCamera.ScreenPointToRay(pos);
            // A lofted tap shows red and any other tap shows white.
            tapParticles.startColor = isLoft == true ? Color.red : Color.white;
            // Turns the screen point into a ray from the current camera and places the effect dis
            // world units along it.
            tapParticles.transform.position = ray.GetPoint(dis);
            tapParticles.gameObject.SetActive(true);
        }
    }
}

/*
 * Deactivates its GameObject once more than time seconds have passed since it was last enabled,
 * optionally counting unscaled time.
 */
using UnityEngine;

public class TimedObjectDisabler : MonoBehaviour
{
	public float time;
    public bool ignoreTimeScale;
    private float _timer;

    void OnEnable()
    {
        _timer = 0;
    }

    void Update()
    {
        _timer += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

        if (_timer > time)
        {
            gameObject.SetActive(false);
        }
    }
}

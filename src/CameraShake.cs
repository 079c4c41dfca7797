using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CameraShake - Used to mimic Stone hitting the window
/// </summary>
public class CameraShake : MonoBehaviour
{
    //Shake intensity
    public float shakeIntensity;
    //Shake decay;

    public float shakeDecay = 0.02f;

    //original position of game camera
    private Vector3 originalPos;

    private Vector3 _baseCameraPos = Vector3.zero;
    private Quaternion _baseCameraRotation = Quaternion.identity;

    //original rotation of the camera.
    private Quaternion originalRotation;

    private GameObject _bloodScreen;

    /// <summary>
    /// Caches the base camera position and rotation
    /// </summary>
    void Start()
    {
        _baseCameraPos = transform.localPosition;
        _baseCameraRotation = transform.localRotation;
    }

    /// <summary>.
    /// Handles the camera shake animation
    /// </summary>
    /// <param name="tr"></param>
    /// <param name="shakeIntensity"></param>
    /// <param name="time"></param>
    /// <returns></returns>
	private IEnumerator Shake(Transform tr, float shakeIntensity, float time)
    {
        //Use the cached base position & Rotation of the camera
        Vector3 originalPos = _baseCameraPos;
        Quaternion originalRotation = _baseCameraRotation;

        //Interpolation values for the time values
        float t = 0f;
        // rate makes t run from 0 to 1 over time seconds; for example, 0.7 s gives a rate of about
        // 1.43 per second. A time of zero gives an infinite rate, so the loop body runs only once.
        float rate = 1 / time;

        //Calculated from the prerequisite time values.
        while (t <= 1f)
        {
            //Calculates the delta from the time
            t += Time.deltaTime * rate;
            //Shake the Camera
			transform.localPosition = originalPos + (Random.insideUnitSphere + new Vector3(0, 0, 0.2f)) * shakeIntensity;
			// Each rotation component is jittered on its own, with w three times as much as x, y
			// and z. At intensity 0.02, x, y and z move within ±0.002 and w within ±0.006.
			transform.localRotation = new Quaternion(originalRotation.x + Random.Range(-shakeIntensity, shakeIntensity) * .1f,
			                                         originalRotation.y + Random.Range(-shakeIntensity, shakeIntensity) * .1f,
			                                         originalRotation.z + Random.Range(-shakeIntensity, shakeIntensity) * .1f,
			                                         originalRotation.w + Random.Range(-shakeIntensity, shakeIntensity) * .3f);

            // Yielding null advances the shake once per frame.
            yield return null;
        }

        //Reset the camera position
        transform.localPosition = originalPos;
        // This restores the cached base pose, so the camera ends at its base position.
        transform.localRotation = originalRotation;
    }
    /// <summary>
    /// Call Shake coroutine from here
    /// </summary>
	public void Shake()
    {
        // The default shake is intensity 0.02 for 0.7 s.
        StartCoroutine(Shake(transform, 0.02f, 0.7f));
    }

    public void Shake(float intensity, float duration)
    { 
        StartCoroutine(Shake(transform, intensity, duration));
    }

    public void ShowBllodScreenContinuously(bool value)
    {
        // It only toggles when the state actually changes, so the Animator is not re-enabled on
        // every call. It does nothing while no blood screen is set.
        if (_bloodScreen != null && _bloodScreen.activeSelf == !value)
        {
            _bloodScreen.SetActive(value);
            _bloodScreen.GetComponent<Animator>().enabled = value;
        }
    }

    public void ShowOnScreenBlood()
    {
        // StopCoroutine with a string only stops coroutines started by that name, which is why the
        // start also uses the name. A new hit restarts the 2 s fade from full white.
        StopCoroutine("ShowBloodScreenEffect");
        StartCoroutine("ShowBloodScreenEffect",2f);
    }

    IEnumerator ShowBloodScreenEffect(float time)
    {
        //Get the required information from the screen
        if (_bloodScreen != null)
        {
            _bloodScreen.SetActive(true);
            // Reset to opaque white so every fade starts from full visibility.
            _bloodScreen.GetComponent<Renderer>().material.color = Color.white;

            Color original = Color.white;
            Color toColor = Color.clear;

            float rate = 1.0f / time;
            float t = 0.0f;

            // t can overshoot 1, but Color.Lerp clamps, so the last frame is fully clear before
            // the object is hidden.
            while (t < 1.0f)
            {
                t += Time.deltaTime * rate;
                _bloodScreen.GetComponent<Renderer>().material.color = Color.Lerp(original, toColor, t);
                yield return null;
            }

            _bloodScreen.SetActive(false);
        }
    }

    //To make stump animations Stable
    public void UpdateBasePosition(Vector3 pos,Quaternion rotation)
    {
        // These replace the values cached in Start.
        _baseCameraPos = pos;
        _baseCameraRotation = rotation;
    }
}

/*
 * Shows the runs scored for the ball as floating 3D text. It plays its Animation, fades its colour
 * and keeps turning toward the active camera, then deactivates its parent after duration seconds.
 */
using UnityEngine;

public class Display3DText : MonoBehaviour
{
    public Color startColor;
    public Color endColor;
    public float duration;

    float elapsedTime;

    void OnEnable()
    {
        elapsedTime = 0;

        transform.GetComponent<TextMesh>().text = "+" + GameMechanics.Instance.RunsScoredForTheBall.ToString();
        transform.GetComponent<Animation>().Play();

        Invoke("Disable", duration);
    }
    void Disable()
    {
        transform.parent.gameObject.SetActive(false);
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;

        // The two halves meet at the same blend. The colour is endColor at 0, a halfway mix at
        // duration/2, and endColor again at duration.
        if (elapsedTime < duration/ 2)
        {
            transform.GetComponent<TextMesh>().color = Color.Lerp(endColor, startColor, elapsedTime / duration);
        }
        else
        {
            transform.GetComponent<TextMesh>().color = Color.Lerp(startColor, endColor, elapsedTime / duration);
        }

        transform.rotation = Quaternion.LookRotation(transform.position - CameraManager.Instance.ActiveCamera.transform.position);
    }
}

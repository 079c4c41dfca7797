/*
 * Makes a collectible bonus that bobs and spins. When an object tagged FAKEBALL enters its
 * trigger, it plays a particle effect and a sound, sets the timer HUD's PowerupActivated flag,
 * deactivates itself and schedules EnableBonus through Invoke after 10 seconds. Its child named
 * "Shadow" is kept at height 0.01.
 */
using UnityEngine;

public class TimerBonus : MonoBehaviour
{

    public bool allowMovement;
    public bool allowRotation = true;
    public float m_rotateSpeed = 90.0f;
    public int scorePoints = 20;

    GameObject shadow;

    Vector2 floatY;
    float originalY;
    public float floatStrength;

    void Start()
    {
        originalY = transform.position.y;
        shadow = GlobalHelper.FindChildGameObject(transform, "Shadow", true);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "FAKEBALL")
        {
            Debug.Log(" WORKING ");

            ParticleManager.Instance.PlayParticles(ParticleManager.ParticleType.BONUS, transform.position, 0.0f);
            GameMechanics.Instance.PlayAudio(9);

            if (HUD.Instance.TimerHUD != null )
            {
                HUD.Instance.TimerHUD.PowerupActivated = true;
            }
            gameObject.SetActive(false);
            Invoke("EnableBonus", 10);
        }
    }

    void Update()
    {
        // The height swings around originalY by floatStrength; for example, a strength of 0.5
        // gives heights from originalY - 0.5 to originalY + 0.5, repeating every 2π seconds.
        if (allowMovement)
            transform.position = new Vector3(transform.position.x, originalY + (Mathf.Sin(Time.time) * floatStrength), transform.position.z);
        if (allowRotation)
            transform.rotation = Quaternion.AngleAxis(m_rotateSpeed * Time.deltaTime, Vector3.up) * transform.rotation;
        Vector3 shadowPos = shadow.transform.position;
        // The shadow follows the bonus in x and z but stays at height 0.01, however high the bonus
        // floats.
        shadowPos.y = 0.01f;
        shadow.transform.position = shadowPos;
    }
}

/*
 * On Awake, finds the ground and pitch meshes among this object's children. It swaps their
 * material textures for ones loaded from Resources, chosen by the current GameManager ground type.
 * A missing renderer or texture only logs a message and leaves the existing texture in place.
 */
using UnityEngine;
using Privador;

public class PitchSelection : MonoBehaviour
{
    void Awake()
    {
        MeshRenderer groundExMeshRenderer = null;
        MeshRenderer pitchMeshRenderer = null;
        GameObject groundExGameObject = GlobalHelper.FindChildGameObject(transform, "Cricket_Ground_Part_1", true);
        if (groundExGameObject != null)
        {
            groundExMeshRenderer = groundExGameObject.GetComponent<MeshRenderer>();
        }

        GameObject pitchGameObject = GlobalHelper.FindChildGameObject(transform, "Cricket_Ground_Pitch1", true);
        if (pitchGameObject != null)
        {
            pitchMeshRenderer = pitchGameObject.GetComponent<MeshRenderer>();
        }

        string groundType = GameManager.Instance.groundType.ToString();

        // For a ground type named X, this loads "Ground/X" for the outfield and "Ground/XPitch"
        // for the pitch.
        Texture2D groundTexture = Resources.Load<Texture>("Ground/" + groundType) as Texture2D;
        Texture2D pitchTexture = Resources.Load<Texture>("Ground/" + groundType + "Pitch") as Texture2D;
        if (groundExMeshRenderer != null && groundTexture != null)
        {
            // sharedMaterial changes the material asset itself, so every renderer using that
            // material shows the new texture.
            groundExMeshRenderer.sharedMaterial.mainTexture = groundTexture;
        }
        else
        {
            Debug.Log("Ground Texture not found");
        }

        if (pitchMeshRenderer != null && pitchTexture != null)
        {
            pitchMeshRenderer.sharedMaterial.mainTexture = pitchTexture;
        }
        else
        {
            Debug.Log("Pitch Texture not found");
        }
    }
}

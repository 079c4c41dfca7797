using UnityEngine;

/// <summary>
/// Sponsor artwork for branded items. No branding is shipped, so every placement answers null and
/// items keep their own image.
/// </summary>
public class Branding : MonoBehaviour
{
    public enum BrandPlacement
    {
    }

    public Texture2D GetTextureByType(BrandPlacement placement)
    {
        return null;
    }
}

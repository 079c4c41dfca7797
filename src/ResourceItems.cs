using UnityEngine;

/// <summary>
/// Sprite tables held by the scene object named "Resources": team flags (indexed by nation value
/// minus one), store item images, coin images and bot avatars.
/// </summary>
public class ResourceItems : MonoBehaviour
{
    public static ResourceItems Instance { get; private set; }

    public Sprite[] TeamImages_Edge = new Sprite[0];
    public Sprite[] StoreItems = new Sprite[0];
    public Sprite[] Srilanka_CoinsSprite = new Sprite[0];
    public Sprite[] botImages = new Sprite[0];

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Returns the store sprite with exactly this name, or null when there is none.
    /// </summary>
    public Sprite GetStoreImageByName(string spriteName)
    {
        foreach (Sprite sprite in StoreItems)
        {
            if (sprite != null && sprite.name == spriteName)
            {
                return sprite;
            }
        }
        return null;
    }
}

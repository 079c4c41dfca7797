/*
 * Pairs a source asset with its packed sprite for the sprite packer. The name and size used for
 * sorting fall back from one to the other.
 */
using UnityEngine;
namespace SimpleSpritePacker
{
    [System.Serializable]
    public class SPSpriteInfo : System.IComparable<SPSpriteInfo>
    {
        public Object source;
        public UnityEngine.Sprite targetSprite;

        public string name { get { return (targetSprite != null) ? targetSprite.name : ((source != null) ? source.name : string.Empty); } }
        public Vector2 sizeForComparison
        {
            get
            {
                // A set source takes priority: a Texture2D gives its pixel size and a Sprite its
                // rect size, while any other source type gives zero even if targetSprite exists.
                if (source != null)
                {
                    if (source is Texture2D)
                        return new Vector2((source as Texture2D).width, (source as Texture2D).height);

                    if (source is UnityEngine.Sprite)
                        return (source as UnityEngine.Sprite).rect.size;
                }
                else if (targetSprite != null)
                    return targetSprite.rect.size;

                return Vector2.zero;
            }
        }

        public int CompareTo(SPSpriteInfo other) { return name.CompareTo(other.name); }
    };
}

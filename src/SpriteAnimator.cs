/*
 * Steps an Image through spritesList on a repeating timer, either looping or stopping on the last
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimator : MonoBehaviour
{
    public Sprite[] spritesList;
    public float timePerFrame = 0.02f;
    public bool isLoop;

    Image image;
    int index;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        // timePerFrame is only the first delay; after that the sprite changes every 0.2 s.
        InvokeRepeating("SetImage", timePerFrame, 0.2f);
    }

    void SetImage()
    {
        // Skips a null or empty list. After the wrap below, index stays within the array.
        if (spritesList != null && spritesList.Length > index)
        {
            image.sprite = spritesList[index];
            index++;
            if (index == spritesList.Length)
            {
                if (isLoop)
                {
                    index = 0;
                }
                else
                {
                    // Without looping, index stays on the last sprite, so each later tick sets
                    // that same sprite again.
                    index = spritesList.Length-1;
                }

            }

        }
    }
}

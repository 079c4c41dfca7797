/*
 * Puts a branding texture, chosen by the item's placement type, onto this object's UI Image or,
 * when there is no Image, onto its MeshRenderer material. The texture is looked up once in Start.
 * If the Branding singleton or the texture is missing, the existing visuals are left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;

public class Brandeditem : MonoBehaviour {
	public Branding.BrandPlacement itemType;


    void Awake()
    {
        Branding temp = SingleTon<Branding>.Instance;
    }

    // Use this for initialization
    void Start () {
        ApplyImage ();
			
		}

    void ApplyImage()
    {

        var imageComp = GetComponent<Image>();
        var meshComp = GetComponent<MeshRenderer>();

        Texture2D backgroundTexture = null;
        if (SingleTon<Branding>.Instance != null)
        {
            backgroundTexture = SingleTon<Branding>.Instance.GetTextureByType(itemType);
        }

        // An Image takes precedence, so a MeshRenderer on the same object is never textured.
        if (imageComp != null)
        {
            if (backgroundTexture != null)
            {
                Sprite prev = imageComp.sprite;
                imageComp.sprite = Sprite.Create(backgroundTexture, new Rect(0, 0, backgroundTexture.width, backgroundTexture.height), Vector2.zero);
            }
        }
        else if (meshComp != null)
        {
            if (backgroundTexture != null) {
                meshComp.material.SetTexture("_MainTex", backgroundTexture);
            }
        }

    }
		
	// Update is called once per frame
	void Update () {
		

	}
		
}

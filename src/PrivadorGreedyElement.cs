/*
 * Shows a branded ad texture for one unitID, either on a material or on a UI Image, reading it
 * from PrivadorGreedyGame.Instance.greedyAdTextures. Start registers UpdateTexture in
 * greedyCallback under unitID, so the ad loaders can call it once they store a texture. OnDisable
 * nulls that callback, and OnEnable re-registers it. When no texture is stored yet,
 * CheckGreedyTexture polls every two seconds until the unit has an entry, then either applies the
 * texture or hides the element.
 */
using UnityEngine;
using UnityEngine.UI;
using MeldeLia;

public class PrivadorGreedyElement : MonoBehaviour
{
    public string unitID;
    public Material material;
    /// <summary>
    /// When true, the Image is disabled if the unit has no texture; CheckGreedyTexture also
    /// disables the Renderer in that case.
    /// </summary>
    public bool disableComponentIfAdNotAvailable;
    public bool disableGameObject;
    /// <summary>
    /// The material's original texture, captured in Awake and restored when no ad texture is
    /// available; stays null if no material is assigned.
    /// </summary>
    private Texture defaultTexture;
    private Renderer renderer;
    private Image image;
    /// <summary>
    /// Tracks whether CheckGreedyTexture polling is scheduled, so the cancel calls run only when it
    /// is.
    /// </summary>
    private bool isInvokeRepeating;

    private void Awake()
    {
        if (image == null)
        {
            image = transform.GetComponent<Image>();
        }
        if (renderer == null)
        {
            renderer = this.gameObject.GetComponent<Renderer>();
        }
        if (material != null)
        {
            defaultTexture = material.mainTexture;
        }
    }

    /// <summary>
    /// Unity runs OnEnable before Start, so on the first enable no callback exists yet. The
    /// condition only re-registers after OnDisable has set the entry to null.
    /// </summary>
    private void OnEnable()
    {
        UpdateTexture(true);
        if (PrivadorGreedyGame.Instance != null && PrivadorGreedyGame.Instance.greedyCallback.ContainsKey(unitID) &&
            PrivadorGreedyGame.Instance.greedyCallback[unitID] == null)
        {
            PrivadorGreedyGame.Instance.greedyCallback[unitID] = new ReceivedGreedyTexture(UpdateTexture);
        }
    }

    private void OnDisable()
    {
        if (PrivadorGreedyGame.Instance.greedyCallback.ContainsKey(unitID))
        {
            PrivadorGreedyGame.Instance.greedyCallback[unitID] = null;
        }
    }

    /// <summary>
    /// Called with true by OnEnable and by the ad loaders after they store a result. False hides
    /// the element and restores the default texture without starting to poll.
    /// </summary>
    public void UpdateTexture(bool isAvailable)
    {
        if (isAvailable)
        {
            Debug.Log("GreedyElement UpdateTexture for unit id" + unitID);
            Texture2D brandedTexture = null;
            PrivadorGreedyGame.Instance.greedyAdTextures.TryGetValue(unitID, out brandedTexture);
            if (brandedTexture != null)
            {
                ApplyTexture();
            }
            else
            {
                if (image != null && disableComponentIfAdNotAvailable)
                {
                    image.enabled = false;
                }
                if (defaultTexture != null)
                {
                    material.mainTexture = defaultTexture;
                    Debug.Log("Default texture is applied for" + unitID);
                }
                // Polling first runs 2 s after this call and then every 2 s, until
                // CheckGreedyTexture or ApplyTexture cancels it.
                isInvokeRepeating = true;
                InvokeRepeating("CheckGreedyTexture", 2.0f, 2.0f);
            }
        }
        else
        {
            Debug.Log("UpdateTexture>>OnUnAvailable>>unit id" + unitID);
            if (image != null && disableComponentIfAdNotAvailable)
            {
                image.enabled = false;
            }
            if (disableGameObject)
            {
                this.gameObject.SetActive(false);
            }
            if (defaultTexture != null)
            {
                material.mainTexture = defaultTexture;
                Debug.Log("Default texture is applied" + unitID);
            }
            else
            {
                Debug.Log("Default texture is null");
            }
        }
    }

    private void Start()
    {
        if (PrivadorGreedyGame.Instance != null && PrivadorGreedyGame.Instance.greedyCallback.ContainsKey(unitID))
        {
            PrivadorGreedyGame.Instance.greedyCallback[unitID] = new ReceivedGreedyTexture(UpdateTexture);
        }
        else if (PrivadorGreedyGame.Instance != null)
        {
            PrivadorGreedyGame.Instance.greedyCallback.Add(unitID, new ReceivedGreedyTexture(UpdateTexture));
        }
    }

    /// <summary>
    /// Has three outcomes: a texture is stored and gets applied; an entry exists but is null,
    /// meaning the loader answered without an ad; or no entry exists yet and polling simply
    /// continues.
    /// </summary>
    private void CheckGreedyTexture()
    {
        Texture2D brandedTexture = null;
        PrivadorGreedyGame.Instance.greedyAdTextures.TryGetValue(unitID, out brandedTexture);
        Debug.Log("inside CheckGreedyTexture        " + brandedTexture + "    unitID " + unitID);
        if (brandedTexture != null)
        {
            ApplyTexture();

            if (isInvokeRepeating)
            {
                CancelInvoke("CheckGreedyTexture");
                isInvokeRepeating = false;
            }
        }
        else if (PrivadorGreedyGame.Instance.greedyAdTextures.ContainsKey(unitID) && brandedTexture == null)
        {
            // With no ad for the unit, the element is hidden as configured and polling stops,
            // since no later texture is awaited here.
            if (image != null && disableComponentIfAdNotAvailable)
            {
                image.enabled = false;
            }
            if (renderer != null && disableComponentIfAdNotAvailable)
            {
                renderer.enabled = false;
            }
            if (disableGameObject)
            {
                this.gameObject.SetActive(false);
            }
            if (isInvokeRepeating)
            {
                CancelInvoke("CheckGreedyTexture");
                isInvokeRepeating = false;
            }
        }
        else
        {
            // Reached on each 2 s tick until a loader adds the unit to the dictionary.
            Debug.Log("No ad entry yet, still waiting for Greedy unitID" + unitID);
        }
    }

    /// <summary>
    /// Attached as the Button listener in ApplyTexture; asks GreedyGameAgent to open its engagement
    /// window for this unit.
    /// </summary>
    void OnFloatUnitClick()
    {
        Debug.Log("PrivadorGreedyGames - Onclick() for AdUnitId : " + unitID);
        GreedyGame.Runtime.GreedyGameAgent.Instance.showEngagementWindow(unitID);
    }

    void ApplyTexture()
    {
        if (isInvokeRepeating)
        {
            // CancelInvoke with no argument cancels every pending Invoke on this behaviour, not
            // just CheckGreedyTexture.
            CancelInvoke();
            isInvokeRepeating = false;
        }
        if (renderer != null)
        {
            renderer.enabled = true;
        }

        Texture2D brandedTexture = null;
        if (PrivadorGreedyGame.Instance != null)
        {
            // The indexer reads unitID directly; both callers reach here only after finding a
            // non-null texture stored for it.
            brandedTexture = PrivadorGreedyGame.Instance.greedyAdTextures[unitID];
        }

        if (brandedTexture != null)
        {
            if (image != null)
            {
                Debug.Log("GreedyElement>ApplyTexture:");
                image.enabled = true;

            }
            if (renderer != null)
            {
                renderer.enabled = true;
            }

            // The sprite covers the whole texture with its pivot at the centre; for a 256x128
            // texture the rect is (0, 0, 256, 128) and the pivot is (0.5, 0.5).
            Sprite sprite = Sprite.Create(brandedTexture, new Rect(0.0f, 0.0f, brandedTexture.width, brandedTexture.height), new Vector2(0.5f, 0.5f));
            // A material takes precedence: when one is assigned, the texture goes there and the
            // Image and Button are left as they are. The sprite goes on the Image, and the click
            // handler is attached, only when there is no material.
            if (brandedTexture && material != null)
            {
                material.mainTexture = sprite.texture;
                material.mainTexture = sprite.texture;
                Debug.Log("GreedyElement>ApplyTextureToMaterial");
            }
            else
            {
                if (image != null)
                {
                    image.sprite = sprite;
                    image.enabled = true;
                }
                Debug.Log("GreedyElement>ApplyTextureToImage " + sprite.textureRect.width + "x" + sprite.textureRect.height + "'ENABLE'" + (image != null && image.enabled));
                Button bttn = transform.GetComponent<Button>();
                if (bttn != null)
                {
                    // Removes the earlier listener before adding, so one tap opens the window once.
                    bttn.onClick.RemoveListener(OnFloatUnitClick);
                    bttn.onClick.AddListener(OnFloatUnitClick);
                }
            }
        }
        else
        {
            Debug.Log("GreedyElement>ApplyTexture>>TextureNull:" + unitID);
        }
    }
}

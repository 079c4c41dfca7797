/*
 * Shows one comic panel on this object's Image, picked by the public index and loaded as a Sprite
 * named after that number from a downloaded asset bundle. Update reloads only when index differs
 * from the last loaded value and the comics are downloaded; _prevIndex starts at 5 against index
 * 6, so the first frame after download loads. _prevIndex is updated only after a load attempt, so
 * a change made before download is picked up later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Privador;

public class ComicPanelTest : MonoBehaviour
{
    Image _comicPanelImge;

    public int index = 6;
    int _prevIndex = 5;

    void Awake()
    {
        _comicPanelImge = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_prevIndex != index)
        {
            if (GameManager.Instance.IsStoryComicsDownloaded)
            {
                LoadImage();
                _prevIndex = index;
            }
        }
    }

    void LoadImage()
    {
        if (GameManager.Instance.IsStoryComicsDownloaded)
        {
            // The saved value is read as "name_version": the part before the first '_' is the
            // bundle name and the part after it the version number.
            string dataString = SaveManager.GetString("S@C@BundleURL", string.Empty);
            string fileName = dataString.Split('_')[0];
            int version = Convert.ToInt16(dataString.Split('_')[1]);
            AssetBundle stackBundle = AssetBundleManager.getAssetBundle(fileName, version);

            if (stackBundle != null)
            {
                Sprite texture = stackBundle.LoadAsset(index.ToString(), typeof(Sprite)) as Sprite;
                _comicPanelImge.sprite = texture;
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace MeldeLia
{
    /// <summary>
    /// GreedyGame branded textures by ad unit id, filled by GreedyNativeUnityAd and
    /// GreedyFloatUnityAd, and the callback of the element showing each unit. Each unit that an
    /// active element shows is asked for once: as a native unit when the element shows it on its
    /// material, as a float unit (a tappable image) when not.
    /// </summary>
    public class PrivadorGreedyGame : MonoBehaviour
    {
        public static PrivadorGreedyGame Instance { get; private set; }

        public Dictionary<string, ReceivedGreedyTexture> greedyCallback = new Dictionary<string, ReceivedGreedyTexture>();
        public Dictionary<string, Texture2D> greedyAdTextures = new Dictionary<string, Texture2D>();
        private HashSet<string> askedUnits = new HashSet<string>();

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        void Update()
        {
            foreach (PrivadorGreedyElement element in FindObjectsOfType<PrivadorGreedyElement>())
            {
                if (askedUnits.Add(element.unitID))
                {
                    if (element.material != null)
                    {
                        new GreedyNativeUnityAd(element.unitID);
                    }
                    else
                    {
                        new GreedyFloatUnityAd(element.unitID);
                    }
                }
            }
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}

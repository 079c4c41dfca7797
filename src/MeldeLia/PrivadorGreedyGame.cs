using System.Collections.Generic;
using UnityEngine;

namespace MeldeLia
{
    /// <summary>
    /// GreedyGame branded textures by ad unit id, filled by GreedyNativeUnityAd and
    /// GreedyFloatUnityAd, and the callback of the element showing each unit.
    /// </summary>
    public class PrivadorGreedyGame : MonoBehaviour
    {
        public static PrivadorGreedyGame Instance { get; private set; }

        public Dictionary<string, ReceivedGreedyTexture> greedyCallback = new Dictionary<string, ReceivedGreedyTexture>();
        public Dictionary<string, Texture2D> greedyAdTextures = new Dictionary<string, Texture2D>();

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

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}

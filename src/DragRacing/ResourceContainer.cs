using UnityEngine;

namespace DragRacing
{
    /// <summary>
    /// The race scene's art references: the rider prefab, the bike prefabs (named like
    /// "bike2B") and the textures the AI rider and bikes are dressed with.
    /// </summary>
    public class ResourceContainer : MonoBehaviour
    {
        static ResourceContainer _instance;

        public GameObject playerPrefab;
        public GameObject[] bikePrefabs = new GameObject[0];
        public Texture[] rajpootTextures = new Texture[5];
        public Texture vMaxTexture;
        public Texture[] aiTextures = new Texture[3];

        public static ResourceContainer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<ResourceContainer>();
                }
                return _instance;
            }
        }

        void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
        }

        /// <summary>
        /// A bike not set on the container comes from Resources/FinalBikes/&lt;name&gt;, where the
        /// bike prefabs live.
        /// </summary>
        public GameObject GetBikePrefab(string bikeName)
        {
            foreach (GameObject bike in bikePrefabs)
            {
                if (bike != null && bike.name == bikeName)
                {
                    return bike;
                }
            }
            return Resources.Load<GameObject>("FinalBikes/" + bikeName);
        }
    }
}

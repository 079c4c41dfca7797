/*
 * Keeps the ADIDS object for the ad code in a singleton component that is found or created on
 * first use.
 */
using UnityEngine;
using PluginManager.Ads;

namespace PluginManager
{
	public class IDManager : MonoBehaviour
	{
		private static object _lock = new object();
		private static IDManager instance;
		private static bool applicationIsQuitting = false;

		[HideInInspector]
		public ADIDS _adids;

		/// <summary>
		/// Under a lock, reuses the first IDManager in the scene or creates a persistent GameObject
		/// holding one. When several exist it returns the first one found and creates none.
		/// </summary>
		public static IDManager Instance
		{
			get
			{
				if (applicationIsQuitting)
				{
					return null;
				}

				lock (_lock)
				{
					if (instance == null)
					{
						instance = (IDManager)FindObjectOfType(typeof(IDManager));

						if (FindObjectsOfType(typeof(IDManager)).Length > 1)
						{

							return instance;
						}

						if (instance == null)
						{
							GameObject singleton = new GameObject();
							instance = singleton.AddComponent<IDManager>();
							singleton.name = "(singleton) " + typeof(IDManager).ToString();

							DontDestroyOnLoad(singleton);
						}
					}

					return instance;
				}
			}
		}

		/// <summary>
		/// Destroying any IDManager sets the static flag, after which Instance returns null for the
		/// rest of the run.
		/// </summary>
		public void OnDestroy()
		{
			applicationIsQuitting = true;
		}

		public void SetADIDS(ADIDS value)
		{
			_adids = value;

			if (_adids != null)
			{
				Debug.Log("adid is not null");
			}
			else
			{
				Debug.Log("adid is null");
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// Instance returns the live T in the scene, or creates a GameObject holding a new T when there is
/// none. Setting DoNotDestroyOnLoad to true keeps that object across scene loads. Once the
/// instance has been destroyed, Instance answers null (the app is taken to be quitting) unless the
/// class has set CheckForAppQuitting to false, which lets it be made again in a later scene.
/// </summary>
public class SingleTon<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;
    private static bool _applicationIsQuitting;

    protected static bool CheckForAppQuitting = true;

    /// <summary>
    /// The first T made while none is alive becomes the instance at once, so its own Awake can
    /// already reach Instance.
    /// </summary>
    protected SingleTon()
    {
        if (_instance == null)
        {
            _instance = this as T;
            _applicationIsQuitting = false;
        }
    }

    public static T Instance
    {
        get
        {
            if (_applicationIsQuitting && CheckForAppQuitting)
            {
                return null;
            }
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    public static bool DoNotDestroyOnLoad
    {
        set
        {
            if (value)
            {
                DontDestroyOnLoad(Instance.gameObject);
            }
        }
    }

    public void OnDestroy()
    {
        if (ReferenceEquals(_instance, this))
        {
            _instance = null;
            _applicationIsQuitting = true;
        }
    }
}

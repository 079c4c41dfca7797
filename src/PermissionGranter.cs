/*
 * Bridges Unity to an Android Java class that checks and requests runtime permissions. Both public
 * static methods lazily call initialize() on first use. initialize() makes sure a host GameObject
 * named "PermissionGranter" exists, then caches the Java class and the current activity.
 * IsPermissionGranted and GrantPermission both ask the Java side for a status code, and
 * GrantPermission asks it to request the permission only when that code is -1.
 * permissionRequestCallbackInternal turns a message string into a bool and forwards it to
 * PermissionRequestCallback.
 */
using UnityEngine;
using System;

public class PermissionGranter : MonoBehaviour
{
    /// <summary>
    /// Optional listener for the outcome of a request; it is invoked only when non-null.
    /// </summary>
    public static Action<bool> PermissionRequestCallback = null;

    private static PermissionGranter instance;
    private static bool initialized;

    private static AndroidJavaClass permissionGranterClass;
    private static AndroidJavaObject activity;

    private const string WRITE_EXTERNAL_STORAGE = "WRITE_EXTERNAL_STORAGE";
    private const string PERMISSION_GRANTED = "PERMISSION_GRANTED";
    private const string PERMISSION_DENIED = "PERMISSION_DENIED";
    /// <summary>
    /// Name forced onto the host GameObject by both Awake and initialize().
    /// </summary>
    private const string PRIVADOR_PERMISSION_GRANTER = "PermissionGranter";

    public class AndroidPermissionValues
    {
        public const string android_permission_CALL_PHONE = "android.permission.CALL_PHONE";
        public const string android_permission_ACCESS_COARSE_LOCATION = "android.permission.ACCESS_COARSE_LOCATION";
        public const string android_permission_ACCESS_FINE_LOCATION = "android.permission.ACCESS_FINE_LOCATION";
        public const string android_permission_WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
    }

    public enum AndroidPermissionEnums
    {
        android_permission_CALL_PHONE,
        android_permission_ACCESS_COARSE_LOCATION,
        android_permission_ACCESS_FINE_LOCATION,
        android_permission_WRITE_EXTERNAL_STORAGE,

        android_permission_RECORD_AUDIO,
        android_permission_READ_PHONE_STATE,
        android_permission_ACCESS_NETWORK_STATE,
        android_permission_ACCESS_WIFI_STATE,
        android_permission_READ_EXTERNAL_STORAGE,
        android_permission_SYSTEM_ALERT_WINDOW
    }

    /// <summary>
    /// Only the first instance becomes the static instance, but every instance still survives scene
    /// loads and gets renamed.
    /// </summary>
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        DontDestroyOnLoad(gameObject);

        if (name != PRIVADOR_PERMISSION_GRANTER)
        {
            name = PRIVADOR_PERMISSION_GRANTER;
        }
    }

    public static bool IsPermissionGranted(string permission)
    {
        if (!initialized)
            initialize();

        int isGranted = -1;
    
        // Only a return value of 0 counts as granted; -1 or any other code yields false.
        isGranted = permissionGranterClass.CallStatic<int>("IsPermissionGranted", activity, permission);
        return isGranted == 0;
    }

    public static void GrantPermission( string permission, string permissionNameInAppSettings, string title, string message, string isDialog, string isFirstTimeLaunch)
    {
        if (!initialized)
            initialize();

        int isGranted = permissionGranterClass.CallStatic<int>("IsPermissionGranted", activity, permission);

        // Only -1 triggers a request; any other code is just logged as already granted.
        if (isGranted == -1)
        {
            permissionGranterClass.CallStatic("GrantPermission", activity, permission, permissionNameInAppSettings, message, isDialog, isFirstTimeLaunch);
        }
        else
        {
            Debug.Log("Permission Granted to : " + permission);
        }
    }

    /// <summary>
    /// AddComponent runs Awake on the new component, which also sets instance before it is
    /// reassigned here.
    /// </summary>
    private static void initialize()
    {
        if (instance == null)
        {
            GameObject go = new GameObject();
            instance = go.AddComponent<PermissionGranter>();
            go.name = PRIVADOR_PERMISSION_GRANTER;
        }

        permissionGranterClass = new AndroidJavaClass("com.privador.permissiongranter.PermissionGranter");
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The current Unity activity is passed as the first argument to every Java call.
        activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

        initialized = true;
    }


    private void permissionRequestCallbackInternal(string message)
    {
        // Any message other than PERMISSION_GRANTED, including PERMISSION_DENIED, maps to false.
        bool isPermissionGranted = message == PERMISSION_GRANTED;
        if (PermissionRequestCallback != null)
        {
            PermissionRequestCallback(isPermissionGranted);
        }
    }
}

// Stand-in for the Unity engine: materials, renderers, cameras, screen and device info (values kept, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture active { get; set; }

        /// <summary>
        /// This stub returns a new texture on every call, and ReleaseTemporary keeps nothing,
        /// whereas Unity reuses textures from a pool.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
            {
                id = ids.Count + 1;
                ids[name] = id;
            }
            return id;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        internal Material()
        {
        }

        public Material(Material source)
        {
            if (source != null)
            {
                name = source.name;
                colors = new Dictionary<string, Color>(source.colors);
                textures = new Dictionary<string, Texture>(source.textures);
                scales = new Dictionary<string, Vector2>(source.scales);
                offsets = new Dictionary<string, Vector2>(source.offsets);
            }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : Color.white;
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }

        public Texture GetTexture(string name)
        {
            Texture value;
            return textures.TryGetValue(name, out value) ? value : null;
        }

        public void SetTextureScale(string name, Vector2 value)
        {
            scales[name] = value;
        }

        public Vector2 GetTextureScale(string name)
        {
            Vector2 value;
            return scales.TryGetValue(name, out value) ? value : Vector2.one;
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            offsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 value;
            return offsets.TryGetValue(name, out value) ? value : Vector2.zero;
        }
    }

    public class Mesh : Object
    {
    }

    public class Renderer : Component
    {
        private Material sharedMat;
        private Material instanceMat;
        private Material[] mats;

        public bool enabled { get; set; } = true;

        /// <summary>
        /// This stub gives a box of size zero at the transform's position, whereas Unity's bounds
        /// enclose the rendered geometry.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public Material sharedMaterial
        {
            get
            {
                if (sharedMat == null)
                {
                    sharedMat = new Material();
                }
                return sharedMat;
            }
            set
            {
                sharedMat = value;
                instanceMat = null;
            }
        }

        public Material material
        {
            get
            {
                if (instanceMat == null)
                {
                    instanceMat = new Material(sharedMaterial);
                }
                return instanceMat;
            }
            set
            {
                instanceMat = value;
            }
        }

        /// <summary>
        /// This stub creates the array once, holding the instance material, and returns that same
        /// array on later calls, whereas Unity returns a new array copy on each get.
        /// </summary>
        public Material[] materials
        {
            get
            {
                if (mats == null)
                {
                    mats = new Material[] { material };
                }
                return mats;
            }
            set
            {
                mats = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Camera : Behaviour
    {
        private static Camera mainCamera;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;

        public static Camera main
        {
            get
            {
                if (mainCamera == null)
                {
                    foreach (Camera camera in FindObjectsOfType<Camera>())
                    {
                        if (camera.gameObject.tag == "MainCamera")
                        {
                            mainCamera = camera;
                            break;
                        }
                    }
                }
                return mainCamera;
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(0, 0, Screen.width, Screen.height); }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        /// <summary>
        /// This stub does no projection: one world unit equals one pixel, measured from the screen
        /// centre, and rotation and field of view are ignored. For example, with the camera at the
        /// origin on a 1280 by 720 screen, the point (10, 5, 3) maps to (650, 365, 3).
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = position - transform.position;
            return new Vector3(Screen.width / 2f + local.x, Screen.height / 2f + local.y, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
        }

        /// <summary>
        /// The ray starts where ScreenToWorldPoint puts the screen point at depth 0 and points
        /// along the camera's forward axis, so every ray from this camera is parallel.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
        }
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 inNormal, float d)
        {
            normal = inNormal;
            distance = d;
        }
    }

    public static class GeometryUtility
    {
        /// <summary>
        /// In this stub, CalculateFrustumPlanes returns six zeroed planes and TestPlanesAABB always
        /// returns true, so every bounds counts as visible. Unity builds the planes from the camera
        /// and tests the box against them.
        /// </summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            return new Plane[6];
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            return true;
        }
    }

    public static class Graphics
    {
        public static void SetRenderTarget(RenderTexture target)
        {
            RenderTexture.active = target;
        }

        public static void DrawTexture(Rect screenRect, Texture texture)
        {
        }
    }

    public static class GL
    {
        public static void LoadPixelMatrix(float left, float right, float bottom, float top)
        {
        }

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// In this stub the width and height can be set and start at fixed values, whereas Unity
        /// reports the real display size and offers no setter for them.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class Handheld
    {
        public static int vibrationCount { get; private set; }

        /// <summary>
        /// This stub only counts the calls in vibrationCount and does not vibrate.
        /// </summary>
        public static void Vibrate()
        {
            vibrationCount++;
        }
    }

    public static class SystemInfo
    {
        private static string deviceId;

        /// <summary>
        /// This stub reads the GAME_DEVICE_ID environment variable once per process. If that
        /// variable is unset or empty, it uses a new random GUID that lasts only for the run,
        /// whereas Unity reports an identifier for the device.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (deviceId == null)
                {
                    deviceId = System.Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
                    if (string.IsNullOrEmpty(deviceId))
                    {
                        deviceId = System.Guid.NewGuid().ToString("N");
                    }
                }
                return deviceId;
            }
        }
    }
}

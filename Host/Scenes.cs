// What each scene holds: only the game's script objects that the code shows the scene to hold, with no layout or art.
// As Unity's scene loading does, a script's serialized arrays and lists are never null, the GameObject fields that the
// scene would have filled get bare GameObjects of that name, and a UI scene has its EventSystem.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    public const string First = "EmptyScene";

    static readonly Dictionary<string, Type[]> scenes = new Dictionary<string, Type[]>
    {
        { "EmptyScene", new[] { typeof(EmptyScene) } },
        { "Intro", new[] { typeof(MeldeLia.PrivadorFb), typeof(MeldeLia.PrivadorGPGS), typeof(PrivadorAnalytics),
            typeof(MeldeLia.PrivadorGreedyGame), typeof(BundleVersionChecker), typeof(ServerTimerGetter), typeof(Logos) } },
        { "Menu", new[] { typeof(Privador.UI.UIScreenManager), typeof(Privador.UI.UIPopUpManager), typeof(MainMenu), typeof(Options) } },
        { "Loading", new[] { typeof(LevelLoadManager), typeof(LoadingTips) } },
        { "Stadium", new[] { typeof(SceneData), typeof(GameParameters), typeof(ResourceItems), typeof(CameraManager),
            typeof(ParticleManager), typeof(PlayerManagement), typeof(GameMechanics), typeof(Privador.PlayerStats), typeof(SessionManager),
            typeof(ScoreManager), typeof(HUD), typeof(InGameManager) } },
        { "MiniKeeperGame", new[] { typeof(MiniGameUI), typeof(Launcher), typeof(Bm_SoundKeeperMode) } },
        { "DragRace", new[] { typeof(DragRacing.IGameInfo), typeof(DragRacing.SFXManager), typeof(DragRacing.Timer),
            typeof(DragRacing.IInputManager), typeof(DragRacing.AiPlayer), typeof(DragRacing.JohnPlayer), typeof(DragRacing.Hud),
            typeof(DragRacing.GameManager), typeof(DragRacing.IGameManager) } },
    };

    public static void Build(string name)
    {
        Type[] scripts;
        if (!scenes.TryGetValue(name.StartsWith("InGameStadium") || name.StartsWith("Stadium_") ? "Stadium" : name, out scripts))
        {
            Debug.Log("[host] scene " + name + " holds no scripts of the game");
            return;
        }
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        List<GameObject> held = new List<GameObject>();
        Transform screens = null;
        foreach (Type type in scripts)
        {
            GameObject go = new GameObject(type.Name);
            go.SetActive(false);
            Component script = go.AddComponent(type);
            FillSceneReferences(script, held);
            if (script is Privador.UI.UIScreenManager)
            {
                screens = go.transform;
            }
            else if (script is Privador.UI.UIScreen && screens != null)
            {
                go.transform.SetParent(screens, false);
            }
            held.Add(go);
        }
        foreach (GameObject go in held)
        {
            go.SetActive(true);
        }
    }

    /// <summary>The prefabs whose scripts the code names: the popup that UIPopUpManager instantiates.</summary>
    public static void BuildPrefab(string path, GameObject prefab)
    {
        if (path == "Popups/POP_UP")
        {
            prefab.AddComponent<Privador.UI.UIPopupPanel>();
        }
    }

    /// <summary>Fills the serialized fields that the scene would: bare GameObjects, empty arrays and lists, the scene's
    /// own script of a field's type, and the text that a setting GAME_&lt;field name&gt; gives a field.</summary>
    static void FillSceneReferences(Component script, List<GameObject> scene)
    {
        for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                string setting = Environment.GetEnvironmentVariable("GAME_" + field.Name);
                if (serialized && field.FieldType == typeof(string) && setting != null)
                {
                    field.SetValue(script, setting);
                }
                if (!serialized || field.IsStatic || field.IsInitOnly || field.GetValue(script) != null)
                {
                    continue;
                }
                if (field.FieldType == typeof(GameObject))
                {
                    GameObject child = new GameObject(field.Name);
                    child.transform.SetParent(script.transform, false);
                    field.SetValue(script, child);
                }
                else if (field.FieldType.IsArray)
                {
                    field.SetValue(script, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                }
                else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(script, Activator.CreateInstance(field.FieldType));
                }
                else if (typeof(MonoBehaviour).IsAssignableFrom(field.FieldType))
                {
                    GameObject holder = scene.Find(go => go.GetComponent(field.FieldType) != null);
                    if (holder != null) field.SetValue(script, holder.GetComponent(field.FieldType));
                }
            }
        }
    }
}

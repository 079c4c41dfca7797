using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers shared by the scripts: child lookup by name, component fetch-or-add, alpha and
/// list shuffling.
/// </summary>
public static class GlobalHelper
{
    /// <summary>
    /// Depth-first search of the descendants of parent for the first object with this name; null
    /// when none matches. Hidden objects are found too, unless includeInactive is false: then
    /// inactive objects and their children are skipped.
    /// </summary>
    public static GameObject FindChildGameObject(this Transform parent, string name, bool includeInactive = true)
    {
        if (parent == null)
        {
            return null;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!includeInactive && !child.gameObject.activeSelf)
            {
                continue;
            }
            if (child.name == name)
            {
                return child.gameObject;
            }
            GameObject found = FindChildGameObject(child, name, includeInactive);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static T GetOrAddComponent<T>(this Transform transform) where T : Component
    {
        T component = transform.GetComponent<T>();
        if (component == null)
        {
            component = transform.gameObject.AddComponent<T>();
        }
        return component;
    }

    public static void SetAlpha(Graphic graphic, float alpha)
    {
        Color color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }

    public static void Shuffle<T>(IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }
}

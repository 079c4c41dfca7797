/*
 * Provides text helpers that use the key itself as the text. Get returns the key unchanged and Set
 * writes it to a Text component; the overloads with arguments pass it through string.Format first.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextUtils
{
    public static string Get(string searchKey)
    {
        string text = string.Empty;
        return searchKey;
    }

    public static void Set(Text textComponent, string searchKey)
    {
        string text = string.Empty;

        if (textComponent == null)
        {
            return;
        }

        textComponent.text = searchKey;
    }

    public static string Get(string searchKey, params object[] args)
    {
        string text = string.Empty;
        // For example Get("{0} runs", 12) gives "12 runs"; a key with malformed placeholders makes
        // string.Format throw.
        return string.Format(searchKey, args);
    }

    public static void Set(Text textComponent, string searchKey, params object[] args)
    {
        string text = string.Empty;

        textComponent.text = string.Format(searchKey, args);
    }
}

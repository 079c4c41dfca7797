/*
 * Maps a T1 key to an inner dictionary keyed by T2. The hiding indexer creates an empty inner
 * dictionary on first read of a key, so it never throws. ContainsKey(key1, key2) checks both
 * levels without creating anything.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiKeyDictionary<T1, T2, T3> 
			: Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
			if (!(base.ContainsKey(key)))
			{
				base.Add(key, new Dictionary<T2, T3>());
			}

            Dictionary<T2, T3> value;
			base.TryGetValue(key, out value);
			return value;
		}
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
		Dictionary<T2, T3> value;
		base.TryGetValue(key1, out value);
        if (value == null)
        {
            return false;
        }

        return value.ContainsKey(key2);
    } 	
}

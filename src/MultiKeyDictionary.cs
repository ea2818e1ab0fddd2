/*
 * Extends a dictionary so that each outer key maps to an inner dictionary. Reading this[key]
 * creates and stores an empty inner dictionary on first access, and ContainsKey checks both
 * levels.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            // An unknown outer key gets a new empty inner dictionary, so reading this indexer
            // never throws and always returns a dictionary that callers can fill in place.
            if (!ContainsKey(key))
            {
                Add(key, new Dictionary<T2, T3>());
            }
            Dictionary<T2, T3> result;
            TryGetValue(key, out result);
            return result;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> d;
        TryGetValue(key1, out d);
        // TryGetValue leaves d null when key1 is absent, so a missing outer key reports false
        // without adding anything.
        if (d == null)
        {
            return false;
        }
        return d.ContainsKey(key2);
    }
}

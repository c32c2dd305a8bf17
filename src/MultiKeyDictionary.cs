/*
 * Stores values under two keys by nesting a dictionary per outer key.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Reading an unknown outer key adds an empty inner dictionary and returns it.
    /// </summary>
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!this.ContainsKey(key))
                this.Add(key, new Dictionary<T2, T3>());

            this.TryGetValue(key, out Dictionary<T2, T3> _result);
            return _result;
        }
    }

    /// <summary>
    /// Returns false for an absent outer key without adding it, unlike the indexer.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        this.TryGetValue(key1, out Dictionary<T2, T3> _result);
        if (_result == null)
            return false;
        return _result.ContainsKey(key2);
    }
}

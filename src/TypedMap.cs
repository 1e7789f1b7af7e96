using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A map from an enum type to its settings, stored for the inspector as a list of type and value
/// pairs. A type that is not in the map throws KeyNotFoundException.
/// </summary>
[System.Serializable]
public class TypedMap<TKey, TValue>
{
    [System.Serializable]
    public class Entry
    {
        public TKey type;
        public TValue value;
    }

    [SerializeField]
    private List<Entry> m_entries = new List<Entry>();

    public TValue this[TKey key]
    {
        get
        {
            Entry entry = m_entries.Find(e => EqualityComparer<TKey>.Default.Equals(e.type, key));
            if (entry == null)
            {
                throw new KeyNotFoundException(key.ToString());
            }
            return entry.value;
        }
        set
        {
            Entry entry = m_entries.Find(e => EqualityComparer<TKey>.Default.Equals(e.type, key));
            if (entry == null)
            {
                m_entries.Add(new Entry { type = key, value = value });
            }
            else
            {
                entry.value = value;
            }
        }
    }
}

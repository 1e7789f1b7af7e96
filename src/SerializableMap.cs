using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dictionary the inspector can store: keys and values are kept in two parallel lists. A key
/// that is not in the map throws KeyNotFoundException.
/// </summary>
[System.Serializable]
public class SerializableMap<TKey, TValue>
{
    [SerializeField]
    private List<TKey> m_keys = new List<TKey>();

    [SerializeField]
    private List<TValue> m_values = new List<TValue>();

    public TValue this[TKey key]
    {
        get
        {
            int index = m_keys.IndexOf(key);
            if (index == -1)
            {
                throw new KeyNotFoundException(key.ToString());
            }
            return m_values[index];
        }
        set
        {
            int index = m_keys.IndexOf(key);
            if (index == -1)
            {
                m_keys.Add(key);
                m_values.Add(value);
            }
            else
            {
                m_values[index] = value;
            }
        }
    }

    public void clear()
    {
        m_keys.Clear();
        m_values.Clear();
    }
}

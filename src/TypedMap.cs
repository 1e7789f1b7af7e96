/// <summary>
/// A SerializableMap keyed by an enum type.
/// </summary>
[System.Serializable]
public class TypedMap<TKey, TValue> : SerializableMap<TKey, TValue>
{
}

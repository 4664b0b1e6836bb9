using System.Collections.Generic;

/// <summary>
/// A Dictionary that the inspector can store; subclass it with concrete types to serialize it.
/// </summary>
[System.Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}

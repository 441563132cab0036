using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity does not serialize Dictionary, so the contents are mirrored into two parallel lists, with
/// keys[i] paired to values[i].
/// </summary>
[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [SerializeField] List<TKey> keys = new List<TKey>();
    [SerializeField] List<TValue> values = new List<TValue>();

    // Save the dictionary to lists
    public void OnBeforeSerialize()
    {
        keys.Clear();
        values.Clear();
        foreach( var item in this )
        {
            keys.Add( item.Key );
            values.Add( item.Value );
        }
    }

    // Load dictionary from lists
    public void OnAfterDeserialize()
    {
        Clear();

        // Unequal counts mean one of the two element types was not serialized, so the pairs cannot
        // be rebuilt.
        if( keys.Count != values.Count )
            throw new Exception( $"there are {keys.Count} keys and {values.Count} values after deserialization. Make sure that both key and value types are serializable." );

        for( var i = 0; i < keys.Count; i++ )
            this.Add( keys[ i ], values[ i ] );
    }
}

[Serializable]
public class DictionaryStringString : SerializableDictionary<string, string>
{
    // This is needed to make this dictionary appear in unity inspector, but left intentionally blank otherwise
}

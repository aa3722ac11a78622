/*
 * Lets Unity serialize a dictionary by copying its entries into a serializable list of key-value
 * pairs before saving, then rebuilding the dictionary from that list after loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dictionary serializable
/// </summary>
[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
    [Serializable]
    public class Pair
    {
        [SerializeField]
        public TKey Key;
        [SerializeField]
        public TValue Value;
    }
    [SerializeField]
    public List<Pair> PairList = new List<Pair>();
    public void OnBeforeSerialize ()
    {
        // Cleared first so that entries removed from the dictionary do not linger in the list.
        PairList.Clear ();
        foreach (var pair in this) 
        {
            PairList.Add (new Pair { Key = pair.Key, Value = pair.Value });
        }
    }
    public void OnAfterDeserialize ()
    {
        this.Clear ();
        for (int i = 0; i < PairList.Count; ++i) 
        {
            // Add throws if PairList holds a duplicate key.
            this.Add (PairList [i].Key, PairList [i].Value);
        }
    }
}

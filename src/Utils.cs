/*
 * Helpers that flatten a dictionary into an array of key/value pairs for XML serialization and
 * rebuild it, and that index a list by each item's own key.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using Altevel.Data;
using System.Xml.Serialization;

public static class Utils
{

    public static Pair<TKey, TValue>[] ToView<TKey, TValue>(IDictionary<TKey, TValue> dictionary)
    {
        return dictionary.Select(kv => new Pair<TKey, TValue>() {Key = kv.Key, Value = kv.Value}).ToArray();
    }

    public static Dictionary<TKey, TValue> FromView<TKey, TValue>(IEnumerable<Pair<TKey, TValue>> view)
    {
        var result = new Dictionary<TKey, TValue>();
        foreach (var pair in view)
        {
            // Dictionary.Add throws ArgumentException when two pairs share a key.
            result.Add(pair.Key, pair.Value);
        }

        return result;
    }

    [Serializable]
    public class Pair<TKey, TValue>
    {
        /// <summary>
        /// XmlSerializer writes Key and Value as attributes, so both must be simple types it can
        /// format.
        /// </summary>
        [XmlAttribute]
        public TKey Key;
        [XmlAttribute]
        public TValue Value;
    }

    public static void HashList<THashKey, TValue>(ref List<TValue> list, ref Dictionary<THashKey, TValue> dictionary)
        where TValue : IPair
    {
        if (dictionary == null)
        {
            dictionary = new XDictionary<THashKey, TValue>();
        }
        foreach (var val in list)
        {
            // The key from GetKey is cast to THashKey, and a repeated key makes Add throw. When
            // the dictionary is null, a new XDictionary is created first.
            dictionary.Add((THashKey) val.GetKey(), val);
        }
    }
    public static void HashList<THashKey, TValue>(ref List<TValue> list, ref XDictionary<THashKey, TValue> dictionary)
        where TValue : IPair
    {
        if (dictionary == null)
        {
            dictionary = new XDictionary<THashKey, TValue>();
        }
        foreach (var val in list)
        {
            dictionary.Add((THashKey) val.GetKey(), val);
        }
    }
}

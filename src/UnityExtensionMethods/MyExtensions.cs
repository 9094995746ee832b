/*
 * Adds a Dictionary extension that stores a value whether or not the key exists, replacing any
 * earlier value where Add would throw on a duplicate key.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnityExtensionMethods
{
    public static class MyExtensions
	{
        public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (dictionary.ContainsKey(key))
            {
                dictionary[key] = value;
            }
            else
            {
                dictionary.Add(key, value);
            }
        }
    }
}

/*
 * Holds small helpers: activating a component's object, picking a random array item, and reading a
 * string or an integer from a Hashtable with a default.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GameEngine
{
    public static class Extensions
    {
        public static void SetActive(this Component component, bool active)
        {
            component.gameObject.SetActive(active);
        }

        public static T RandomItem<T>(this T[] items)
        {
            // Unity's integer Range excludes its maximum, so the index falls in 0..Length−1. An
            // empty array throws IndexOutOfRangeException.
            return items[UnityEngine.Random.Range(0, items.Length)];
        }

        public static string ToStr(this Hashtable hash, string key, string defaultValue)
        {
            // A missing key and a null value both give the default.
            return hash.ContainsKey(key) && hash[key] != null ? hash[key].ToString() : defaultValue;
        }

        public static int ToInt(this Hashtable hash, string key, int defaultValue)
        {
            // Convert.ToInt32 accepts any boxed number or numeric string. A value outside int's
            // range throws OverflowException.
            return hash.ContainsKey(key) && hash[key] != null ? Convert.ToInt32(hash[key]) : defaultValue;
        }
    }
}

/*
 * Dictionary helpers that return the same dictionary, so calls can be chained.
 */
using System.Collections.Generic;


namespace ZendaRa
{
    public static class DictionaryExtension
    {

        /// <summary>
        /// On a duplicate key the existing value is kept and nothing throws, whereas Add would
        /// throw.
        /// </summary>
        public static Dictionary<TKey, TValue> TryAdd<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
        {
            if (!dict.ContainsKey(key))
            {
                dict.Add(key, value);
            }

            return dict;
        }

        /// <summary>
        /// The indexer inserts a new key or overwrites the value of an existing one.
        /// </summary>
        public static Dictionary<TKey, TValue> AddOrReplace<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
        {
            dict[key] = value;
            return dict;
        }
    }
}

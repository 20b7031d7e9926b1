using System.Text.Json;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Arrays kept in PlayerPrefs as one JSON string under the key itself, so PlayerPrefs.HasKey(key)
    /// tells whether an array was saved.
    /// </summary>
    public static class PlayerPrefsX
    {
        public static void SetStringArray(string key, string[] values)
        {
            PlayerPrefs.SetString(key, JsonSerializer.Serialize(values ?? new string[0]));
        }

        public static string[] GetStringArray(string key)
        {
            string[] values = Read<string[]>(key);
            return values ?? new string[0];
        }

        public static void SetIntArray(string key, int[] values)
        {
            PlayerPrefs.SetString(key, JsonSerializer.Serialize(values ?? new int[0]));
        }

        /// <summary>
        /// A missing array comes back as defaultSize copies of defaultValue; a saved one shorter than
        /// defaultSize is padded with defaultValue.
        /// </summary>
        public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
        {
            int[] saved = Read<int[]>(key) ?? new int[0];
            if (saved.Length >= defaultSize)
            {
                return saved;
            }
            int[] values = new int[defaultSize];
            for (int i = 0; i < defaultSize; i++)
            {
                values[i] = i < saved.Length ? saved[i] : defaultValue;
            }
            return values;
        }

        private static T Read<T>(string key) where T : class
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return null;
            }
            string text = PlayerPrefs.GetString(key);
            try
            {
                return JsonSerializer.Deserialize<T>(text);
            }
            catch (JsonException)
            {
                Debugx.LogError("PlayerPrefsX: " + key + " does not hold an array");
                return null;
            }
        }
    }
}

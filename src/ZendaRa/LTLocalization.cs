/*
 * Loads and parses the language file on the first GetText call, then serves every later call from
 * the cache. The language field starts at EN and nothing here changes it. An unknown key logs a
 * warning and is returned unchanged.
 */
using UnityEngine;

namespace ZendaRa
{
    // 多语言文本：从 Resources/Localization/<语言>.json 读取
    public static class LTLocalization
    {
        private static LanguageType languageType = LanguageType.EN;
        private static LTLocalizationData data;

        public static LanguageType LanguageType
        {
            get { return languageType; }
        }

        public static string GetText(string key)
        {
            if (data == null)
            {
                // The path is Localization/ plus the enum name, for example Localization/EN.
                data = SaveHelper.ReadData(Resources.Load<TextAsset>("Localization/" + languageType).text, false);
            }
            string text;
            if (!data.LanguageData.TryGetValue(key, out text))
            {
                Debugx.LogWarning("未配置文本：" + key);
                return key;
            }
            return text;
        }
    }
}

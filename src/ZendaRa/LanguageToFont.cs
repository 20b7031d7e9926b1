using UnityEngine;

namespace ZendaRa {
    /// <summary>
    /// 语言和字体对应关系
    /// </summary>
    [System.Serializable]
    public class LanguageToFont {

        // 语言类型
        public LanguageType languageType;

        // 字体名
        public string fontName;

        // 字体大小
        public float scalefactor = 1f;

        // 字体颜色
        public Color fontColor;

        // 是否使用默认字体颜色
        public bool useDefaultFontColor;
    }
}

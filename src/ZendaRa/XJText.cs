/*
 * Localises a UI Text once. Init fetches the string for textKey, then takes font, colour and scale
 * from the first languageToFontArray entry matching the current language; with no match it uses
 * the configured default font in white. isInit is set only after a font is applied, so after a
 * failed lookup the next Init call tries again. SetValue, both Reset overloads and ChangeFontColor
 * call Init first, then change only the text or the colour.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


namespace ZendaRa {
    public class XJText : MonoBehaviour {

        // 文本key
        public int textKey;

        // 不同语言对应ui
        public List<LanguageToFont> languageToFontArray = new List<LanguageToFont>();

        // 字体颜色
        private Color fontColor;

        // Text组件
        private Text text;

        // 是否初始化语言组件
        private bool isInit;

        void Start() {
            Init();
        }

        void Init() {
            if (isInit) {
                return;
            }
            text = GetComponent<Text>();
            LanguageType lt = LTLocalization.LanguageType;
            Font font = null;
            fontColor = Color.white;
            // The int key is turned into a string for the lookup.
            text.text = LTLocalization.GetText(textKey + string.Empty);
            for (int i = 0; i < languageToFontArray.Count; i++) {
                if (lt == languageToFontArray[i].languageType) {
                    // If a listed font name is missing from the config, an error is logged and
                    // Init stops. The text is already set, but font, colour and scale stay
                    // unchanged.
                    if (!ZendaRaData.Instance.fontConfig.fontObjectDictionary.ContainsKey(languageToFontArray[i].fontName)) {
                        Debugx.LogError("未配置对应语言的字体,语言：" + languageToFontArray[i].languageType + ",字体名：" + languageToFontArray[i].fontName);
                        return;
                    }
                    font = ZendaRaData.Instance.fontConfig.fontObjectDictionary[languageToFontArray[i].fontName].font;
                    if (!languageToFontArray[i].useDefaultFontColor) {
                        fontColor = languageToFontArray[i].fontColor;
                    }
                    // Scale is rebuilt from one, so the result equals scalefactor whatever the
                    // prior scale was.
                    transform.localScale = Vector3.one;
                    transform.localScale = transform.localScale * languageToFontArray[i].scalefactor;
                    break;
                }
            }
            if (font == null && null != ZendaRaData.Instance) {
                font = ZendaRaData.Instance.fontConfig.defaultFont;
                if (font == null) {
                    Debugx.LogError("Default font not set!");
                    return;
                }
            }
            text.font = font;
            text.color = fontColor;
            isInit = true;
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset() {
            // Unity's editor also calls a parameterless Reset on a MonoBehaviour when the
            // component is added or reset in the Inspector.
            SetValue();
        }

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="key">Key.</param>
        public void Reset(int key) {
            // Stores the new key so later SetValue calls keep using it.
            if (key != textKey) {
                textKey = key;
            }
            SetValue();
        }

        /// <summary>
        /// 设置值
        /// </summary>
        public void SetValue() {
            Init();
            text.text = LTLocalization.GetText(textKey + string.Empty);
        }

        /// <summary>
        /// 更改颜色
        /// </summary>
        /// <param name="fontColor">Font color.</param>
        public void ChangeFontColor(Color fontColor) {
            // Init runs first so its own colour assignment happens before this one.
            Init();
            text.color = fontColor;
        }
    }
}

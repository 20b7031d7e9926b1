/*
 * Holds named fonts and a default font. Init must run before fontObjectDictionary is read, and
 * ToDictionary throws when two entries share a fontName or one is null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZendaRa {
    /// <summary>
    /// 字体配置
    /// </summary>
    [Serializable]
    public class FontObject {
        public string fontName;
        public string fontDescription;
        public Font font;

    }

    [Serializable]
    public class FontConfig {
        public Font defaultFont;
        public List<FontObject> fontObjectList;
        public Dictionary<string, FontObject> fontObjectDictionary;
        public void Init() {
            fontObjectDictionary = fontObjectList.ToDictionary(dd => dd.fontName, dd => dd);
        }
    }
}

/*
 * Creates UI prefabs under the UIRoot-tagged object and returns the cached instance on later
 * requests, keyed by resource path. Init must run in each new scene before any lookup, because it
 * finds the root and empties this cache and the ContextManager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    // 界面管理：在 UIRoot 下创建并缓存界面
    public class UIManager
    {
        private Transform uiRoot;
        private Dictionary<string, GameObject> uiDictionary = new Dictionary<string, GameObject>();

        private UIManager()
        {
        }

        // 进入新场景时调用：上一场景的界面及其上下文都已失效
        public void Init()
        {
            uiRoot = GameObject.FindWithTag("UIRoot").transform;
            uiDictionary.Clear();
            Singleton<ContextManager>.Instance.Clear();
        }

        public GameObject GetSingleUI(UIType type)
        {
            GameObject ui;
            // In Unity an entry whose object was destroyed compares equal to null, so it is
            // created again and the entry is overwritten.
            if (uiDictionary.TryGetValue(type.Path, out ui) && ui != null)
            {
                return ui;
            }
            ui = Object.Instantiate(Resources.Load<GameObject>(type.Path), uiRoot, false);
            ui.name = type.Name;
            uiDictionary[type.Path] = ui;
            return ui;
        }

        public BaseView GetView(UIType type)
        {
            BaseView view = GetSingleUI(type).GetComponent<BaseView>();
            return view;
        }
    }
}

/*
 * Starts scene changes by spawning a transition prefab. LoadScreen with a scene name looks up the
 * prefab path in ZendaRaData's sceneTransitionConfig dictionary, which SceneTransitionConfig.Init
 * must have built first. It then calls the two-argument overload and records the previous and
 * current scene names. That overload loads the prefab from Resources, instantiates it, and gives
 * the target name to its SMTransition component.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

namespace ZendaRa
{
    [DisallowMultipleComponent]
    [AddComponentMenu("")]
    public class SMSceneManager : MonoBehaviour
    {
        public static SMSceneManager Instance { get { return Singleton<SMSceneManager>.Instance; } }

        public string CurrentScene { get; protected set; }
        public string LastScene { get; protected set; }

        public void LoadScreen(string targetSceneName)
        {
            // An unconfigured scene only logs an error, and CurrentScene and LastScene stay
            // unchanged.
            if (!ZendaRaData.Instance.sceneTransitionConfig.sceneTransitionDictionary.ContainsKey(targetSceneName))
            {
                Debugx.LogError("未配置场景切换，场景名：" + targetSceneName);
                return;
            }

            // 场景转换预设文件路径
            var transitionPrefabPath = ZendaRaData.Instance.sceneTransitionConfig.sceneTransitionDictionary[targetSceneName].transitionPrefabPath;

            LoadScreen(targetSceneName, transitionPrefabPath);

            // This runs whenever the overload returns, including its early return on an empty
            // path. An exception thrown there skips this update.
            LastScene = CurrentScene;
            CurrentScene = targetSceneName;
        }

        public void LoadScreen(string screenId, string transitionPrefab)
        {
            if (string.IsNullOrEmpty(transitionPrefab))
            {
                Debugx.LogError("given transition prefab must not be null or empty.");
                return;
            }
            // The path is relative to a Resources folder and has no file extension. A missing
            // prefab or a missing SMTransition throws, unlike the empty-path case, which only
            // logs.
            GameObject prefab = (GameObject)Resources.Load(transitionPrefab);
            if (prefab == null)
            {
                throw new ArgumentException("no transition prefab found at path " + transitionPrefab);
            }
            GameObject clone = Instantiate(prefab);
            SMTransition trans = clone.GetComponent<SMTransition>();
            if (trans == null)
            {
                throw new ArgumentException("no transition found at prefab " + transitionPrefab);
            }
            // The transition instance is given the target scene name here.
            trans.screenId = screenId;
        }
    }
}

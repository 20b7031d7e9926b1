/*
 * Scene-to-transition-prefab pairs kept in a serialized list. Init builds a dictionary from them,
 * which SMSceneManager.LoadScreen looks up by scene name.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace ZendaRa
{
    [System.Serializable]
    public class SceneTransition
    {
        public string sceneName;
        public string transitionPrefabPath;
    }

    [System.Serializable]
    public class SceneTransitionConfig
    {
        public List<SceneTransition> sceneTransitionList;
        public Dictionary<string, SceneTransition> sceneTransitionDictionary;

        public void Init()
        {
            // ToDictionary throws if two entries share a sceneName. Unity does not serialize
            // Dictionary fields, so the dictionary exists only after Init runs.
            sceneTransitionDictionary = sceneTransitionList.ToDictionary((dd) => { return dd.sceneName; }, (dd) => { return dd; });
        }
    }
}

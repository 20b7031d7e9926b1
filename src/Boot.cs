/*
 * Start creates the framework from its prefab and subscribes to its load event. On a failed load
 * only the type is logged. On success, FightScene is loaded when PlayerPrefs has no first-enter
 * key, and HomeScene otherwise.
 */
using UnityEngine;
using ZendaRa;

// 启动场景：加载框架，首次进入游戏时进入新手关，否则进入主界面
public class Boot : MonoBehaviour
{
    void Start()
    {
        ZendaRaFramework.Create("Prefab/Framework").loadEvent += LoadEvent;
    }

    void LoadEvent(LoadEvenetType type)
    {
        // A failed load starts no scene, so the player stays in this one.
        if (type != LoadEvenetType.SUCCESS)
        {
            Debugx.LogError("load " + type);
        }
        else if (!PlayerPrefs.HasKey(KeyCenter.FIRST_ENTER_GAME))
        {
            SMSceneManager.Instance.LoadScreen("FightScene");
        }
        else
        {
            SMSceneManager.Instance.LoadScreen("HomeScene");
        }
    }
}

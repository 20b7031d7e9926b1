/*
 * Named event hub mapping each name to one multicast EventHandler. Callbacks are combined per
 * name. Posting invokes them all synchronously, or after a delay through a coroutine run on a
 * caller-supplied MonoBehaviour. Unknown names or empty handlers only log a warning.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace ZendaRa
{
    // 事件管理===============================
    public class XJEventManager
    {
        public static XJEventManager Instance { get { return Singleton<XJEventManager>.Instance; } }

        //储存事件的字典
        Dictionary<string, EventHandler> xjEventDictionary;

        public XJEventManager()
        {
            xjEventDictionary = new Dictionary<string, EventHandler>();
        }

        // 添加一个监听者
        public void AddListener(string eventName, EventHandler callback)
        {
            // Adding the same callback twice registers it twice, so it fires twice per post.
            if (xjEventDictionary.ContainsKey(eventName))
                xjEventDictionary[eventName] += callback;
            else
                xjEventDictionary.Add(eventName, callback);
        }

        //移除一个监听者
        public void RemoveListener(string eventName, EventHandler callback)
        {
            // Removing the last callback keeps the key with a null delegate, which
            // PostNotification then reports as having no listeners.
            if (xjEventDictionary.ContainsKey(eventName))
                xjEventDictionary[eventName] -= callback;
            else
                Debugx.LogWarning("移除时间回调失败，字典中无此类型事件");
        }

        //对监听时间发送消息
        public void PostNotification(string eventName, object sender, EventArgs args)
        {
            if (xjEventDictionary.ContainsKey(eventName) && xjEventDictionary[eventName] != null)
                xjEventDictionary[eventName](sender, args);
            else
                Debugx.LogWarning("发送事件： " + eventName + " 通知失败，无监听者");
        }

        //对监听事件延迟发送消息
        public void PostNotificationDelay(string eventName, object sender, EventArgs args, MonoBehaviour owner, float delayTime)
        {
            // The coroutine runs on owner, so deactivating or destroying its GameObject cancels a
            // pending post.
            owner.StartCoroutine(PostNotification(eventName, sender, args, delayTime));
        }

        IEnumerator PostNotification(string eventName, object sender, EventArgs args, float delayTime)
        {
            // With a delay of zero or less, the post runs at once inside StartCoroutine.
            if (delayTime > 0) yield return new WaitForSeconds(delayTime);
            PostNotification(eventName, sender, args);
        }

        //移除一个监听事件
        public void RemoveAllListener(string eventName)
        {
            // Drops every callback for the name. A missing name is silently ignored.
            xjEventDictionary.Remove(eventName);
        }
    }
}

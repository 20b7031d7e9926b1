/*
 * Hands out one shared WaitForSeconds per distinct duration, creating it on first request, so
 * coroutines reuse it.
 */
using System.Collections.Generic;
using UnityEngine;

// 缓存的协程等待对象
public static class Yielders
{
    /// <summary>
    /// Keys are exact floats; entries are never removed.
    /// </summary>
    private static readonly Dictionary<float, WaitForSeconds> waitForSecondsDictionary = new Dictionary<float, WaitForSeconds>();

    public static WaitForSeconds GetWaitForSeconds(float seconds)
    {
        WaitForSeconds wait;
        if (!waitForSecondsDictionary.TryGetValue(seconds, out wait))
        {
            wait = new WaitForSeconds(seconds);
            waitForSecondsDictionary.Add(seconds, wait);
        }
        return wait;
    }
}

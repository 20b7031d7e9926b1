/*
 * Holds the game's ad settings as integers and refreshes them from a server. Init first loads each
 * setting from PlayerPrefs, falling back to the defaults below, and then downloads JSON from url
 * plus the app key. When the request succeeds and returns text, each value that differs is
 * overwritten and written back to PlayerPrefs. Init is a coroutine, so callers must start it with
 * StartCoroutine (PluginManager does). Until the download finishes, readers see cached or default
 * values. The failure_Rate properties are not set here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// JsonUtility maps JSON keys to these fields by name, so the server must use the keys a to f and
/// h. A key missing from the JSON leaves its field at 0, and Init then stores that 0 as the
/// setting.
/// </summary>
[Serializable]
class ConfigData
{
    public int a;
    public int b;
    public int c;
    public int d;
    public int e;
    public int f;
    public int h;
}

public class OnlineConfig
{

    public static OnlineConfig Instance;
    [HideInInspector]
    public string appkey;
    // 开始界面弹窗广告
    public int StartAds { get; set; }
    // 游戏中途弹窗广告
    public int MiddleAds { get; set; }
    // 游戏结束时弹窗广告
    public int EndAds { get; set; }
    // 游戏结束，混合模式出现chartboost的概率
    public int MixAdsProp { get; set; }
    public int MiddleAdsProp { get; set; }

    public int ShowBanner { get; set; }
    public int RewardVideoChanel { get; set; }

    public float failure_Rate_yellow { get; set; }   //1节点失败率
    public float failure_Rate_red { get; set; }   //2节点失败率
    public float failure_Rate_purple { get; set; }   //3节点失败率




    /// <summary>
    /// Public so the caller can replace it before Init runs. Init appends the app key directly, so
    /// the string must end with the appkey query parameter.
    /// </summary>
    public string url = "http://203.0.113.10/onlineconfig/config.php?appkey=";
    /// <summary>
    /// Each setting is stored under this prefix plus its ConfigData field letter, e.g. StartAds
    /// under "config_a".
    /// </summary>
    private string keyPrefix = "config_";
    /// <summary>
    /// These defaults apply only when PlayerPrefs has no stored value, i.e. before any successful
    /// download has saved one.
    /// </summary>
    private int defaultA = 1;
    private int defaultB = 2;
    private int defaultC = 4;
    private int defaultD = 30;
    private int defaultE = 100;
    private int defaultF = 1;
    private int defaultH = 1;

    private void Awake()
    {
        Instance = this;
    }
    private void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// The appkey parameter is used only to build the request URL; the appkey field is left
    /// unchanged.
    /// </summary>
    public IEnumerator Init(string appkey)
    {
        StartAds = PlayerPrefs.GetInt(keyPrefix + "a", defaultA);
        MiddleAds = PlayerPrefs.GetInt(keyPrefix + "b", defaultB);
        EndAds = PlayerPrefs.GetInt(keyPrefix + "c", defaultC);
        MixAdsProp = PlayerPrefs.GetInt(keyPrefix + "d", defaultD);
        MiddleAdsProp = PlayerPrefs.GetInt(keyPrefix + "e", defaultE);
        ShowBanner = PlayerPrefs.GetInt(keyPrefix + "f", defaultF);
        RewardVideoChanel = PlayerPrefs.GetInt(keyPrefix + "h", defaultH);
        
        WWW www = new WWW(url + appkey);
        yield return www;
        // Both checks must pass; on a network error or an empty body, the cached values loaded
        // above stay in effect.
        if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
        {
            ConfigData config = JsonUtility.FromJson<ConfigData>(www.text);
            if (config != null)
            {
                // Each value is written to PlayerPrefs only when the server's value differs from
                // the current one.
                if (StartAds != config.a)
                {
                    StartAds = config.a;
                    PlayerPrefs.SetInt(keyPrefix + "a", StartAds);
                }
                if (MiddleAds != config.b)
                {
                    MiddleAds = config.b;
                    PlayerPrefs.SetInt(keyPrefix + "b", MiddleAds);
                }
                if (EndAds != config.c)
                {
                    EndAds = config.c;
                    PlayerPrefs.SetInt(keyPrefix + "c", EndAds);
                }
                if (MixAdsProp != config.d)
                {
                    MixAdsProp = config.d;
                    PlayerPrefs.SetInt(keyPrefix + "d", MixAdsProp);
                }
                if (MiddleAdsProp != config.e)
                {
                    MiddleAdsProp = config.e;
                    PlayerPrefs.SetInt(keyPrefix + "e", MiddleAdsProp);
                }
                if (ShowBanner != config.f)
                {
                    ShowBanner = config.f;
                    PlayerPrefs.SetInt(keyPrefix + "f", ShowBanner);
                }
                if (RewardVideoChanel != config.h)
                {
                    RewardVideoChanel = config.h;
                    PlayerPrefs.SetInt(keyPrefix + "h", RewardVideoChanel);
                }
            }
        }
        // Disposed only after the text has been parsed, since the response is read from this
        // object.
        www.Dispose();
    }


}

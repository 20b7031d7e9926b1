/*
 * Drives the step-by-step tutorial from GUIDE_EVENT_START and GUIDE_EVENT_END notifications. A
 * start looks the step up in the guide table. A step that already has a PlayerPrefs key counts as
 * done and its IDJump is followed; otherwise a guide view is spawned, after first waiting for the
 * map or fight view when the step needs one. An end records completion and, unless the next step
 * is a block point or the end marker, starts the next step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class GuideManager : MonoBehaviour
{
    public static GuideManager Instance;
    public static bool GuideStarts = true;

    public Transform rootCanvas;
    public GameObject guideViewPrefab;
    public string currentGuideId;
    private Dictionary<string, GuideData> guideDictionary;
    private GuideData gd;

    void Awake()
    {
        // The first manager to wake keeps Instance; later ones do not replace it.
        if (Instance == null)
        {
            Instance = this;
        }   
    }
    // Use this for initialization
    void Start()
    {
        // Start must have run before any guide event arrives, because OnGuideStart reads the
        // dictionary loaded here.
        guideViewPrefab = Resources.Load<GameObject>("View/HomeScene/GuideView");
        guideDictionary = StrategyGameData.Instance.guideDataConfig.guideDataDictionary;
    }

    void OnEnable()
    {
        Singleton<XJEventManager>.Instance.AddListener("GUIDE_EVENT_START", OnGuideStart);
        Singleton<XJEventManager>.Instance.AddListener("GUIDE_EVENT_END", OnGuideEnd);
    }
    void OnDisable()
    {
        Singleton<XJEventManager>.Instance.RemoveListener("GUIDE_EVENT_START", OnGuideStart);
        Singleton<XJEventManager>.Instance.RemoveListener("GUIDE_EVENT_END", OnGuideEnd);
    }

    public void OnGuideStart(object sender, EventArgs args)
    {
        rootCanvas = GameObject.Find("Canvas").transform;
        GuideEvent e = (GuideEvent)args;
        currentGuideId = e.GuideId;

        // Guide ids missing from the table are ignored.
        if (guideDictionary.ContainsKey(currentGuideId))
        {
            guideDictionary = StrategyGameData.Instance.guideDataConfig.guideDataDictionary;
            gd = guideDictionary[currentGuideId];

            // A finished step recurses into its IDJump until it reaches an unfinished step or an
            // IDJump of 99999, which stops the chain.
            if (GuideEndDetect(currentGuideId))
            {
                Debugx.Log("This step is end");

                if (gd.IDJump == "99999")
                {
                    Debugx.Log("this guide is totaly ended");
                    return;
                }

                Debugx.Log("id:" + gd.ID + "this guide is jumped to " + gd.IDJump);
                OnGuideStart(this, new GuideEvent(gd.IDJump));
            }
            else
            {
                // Steps 11007, 14007 and 17007 wait for MapView under UIRoot, and 11005 waits for
                // FightView. Every other step shows its guide view at once.
                switch (currentGuideId)
                {
                    case "11007":
                        StartCoroutine(GetReturnRoot(gd));
                        break;
                    case "14007":
                        StartCoroutine(GetReturnRoot(gd));
                        break;
                    case "17007":
                        StartCoroutine(GetReturnRoot(gd));
                        break;
                    case "11005":
                        StartCoroutine(GetFightRoot(gd));
                        break;
                    default:
                        GameObject gvp = Instantiate(guideViewPrefab);
                        gvp.GetComponent<GuideView_>().guideData = gd;
                        break;
                }
            }
        }
        else
        {
        }
    }

    void OnGuideEnd(object sender, EventArgs args)
    {
        GuideEvent e = (GuideEvent)args;
        // Completion is stored as a float of 0 under IDCanBeEnded; GuideEndDetect only checks
        // whether the key exists.
        PlayerPrefs.SetFloat(e.guideData.IDCanBeEnded, 0);

        // A next step of 12002 stops the chain. Next steps 12001, 18001, 21002 and 15001 post
        // GUIDE_EVENT_BLOCK with the finished step instead of continuing.
        if (e.guideData.NextID == "12002")
        {
            return;
        }

        if (e.guideData.NextID == "12001" || e.guideData.NextID == "18001" || e.guideData.NextID == "21002" || e.guideData.NextID == "15001")
        {
            Singleton<XJEventManager>.Instance.PostNotification("GUIDE_EVENT_BLOCK", this, new GuideEvent(e.guideData));
            return;
        }
        if (e.GuideId == "99999")
        {
            return;
        }

        // Steps 14006, 11006 and 17006 are also marked finished under their own id.
        if (e.guideData.ID == "14006" || e.guideData.ID == "11006" || e.guideData.ID == "17006")
        {
            PlayerPrefs.SetFloat(e.guideData.ID, 0f);
        }
        OnGuideStart(this, new GuideEvent(e.guideData.NextID));
    }
    bool GuideEndDetect(string ID)
    {
        return PlayerPrefs.HasKey(ID);
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Polls until UIRoot has a MapView child. A missing UIRoot or child throws inside the try and
    /// is treated as not found yet.
    /// </summary>
    IEnumerator GetReturnRoot(GuideData gd)
    {
        GameObject g = null;
        while (true)
        {
            try
            {
                g = GameObject.FindGameObjectWithTag("UIRoot").transform.Find("MapView").gameObject;
            }
            catch
            {

            }
            if (g != null)
            {
                break;
            }
            yield return Yielders.GetWaitForSeconds(Time.deltaTime);
        }
        var gvp = Instantiate(guideViewPrefab);
        gvp.GetComponent<GuideView_>().guideData = gd;
        StopCoroutine("GetReturnRoot");
    }
    IEnumerator GetFightRoot(GuideData gd)
    {
        GameObject g = null;
        while (true)
        {
            try
            {
                g = GameObject.FindGameObjectWithTag("UIRoot").transform.Find("FightView").gameObject;
            }
            catch
            {

            }
            if (g != null)
            {
                break;
            }
            yield return null;
        }
        var gvp = Instantiate(guideViewPrefab);
        gvp.GetComponent<GuideView_>().guideData = gd;
        StopCoroutine("GetFightRoot");
    }
}

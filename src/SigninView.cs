/*
 * Clones a hidden template into one row per sign-in entry and keeps the view in step with the
 * DailyGift claim timer every frame. The timer's ContinuePeriods is treated as the index of the
 * last claimed entry. Rows up to that index show their claimed marker, and a claim pays entry
 * ContinuePeriods + 1. Both readers call Refresh on the timer before reading it. Claiming the last
 * entry stores the dailygiftend flag and posts DAILYGIFT_END.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 每日签到：DailyGift 计时到时可领取当天的金币和钻石，否则显示剩余时间
/// </summary>
public class SigninView : BaseView
{
    private Button closeBtn;
    private Button claimBtn;
    private Text timeText;
    private GameObject itemObj;
    /// <summary>
    /// Parallel to signInDataList: element i is row i's claimed marker.
    /// </summary>
    private List<GameObject> claimedObjList = new List<GameObject>();

    private List<SignInData> signInDataList;
    private ClaimTimerObject dailyTimer;

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        Init();
        Register();
    }

    private void Init()
    {
        closeBtn = transform.Find("bg/Button_close").GetComponent<Button>();
        claimBtn = transform.Find("bg/Button_claim").GetComponent<Button>();
        timeText = transform.Find("bg/time").GetComponent<Text>();
        itemObj = transform.Find("bg/days/item").gameObject;
        signInDataList = StrategyGameData.Instance.signInDataList;
        dailyTimer = ClaimTimerHelper.Instance.GetClaimTimer("DailyGift");

        for (int i = 0; i < signInDataList.Count; i++)
        {
            GameObject item = Instantiate(itemObj, itemObj.transform.parent);
            item.name = "day" + (i + 1);
            // Rows are labelled from 1, while entries are indexed from 0.
            item.transform.Find("day").GetComponent<Text>().text = LTLocalization.GetText("1063") + (i + 1);
            item.transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(signInDataList[i].icon);
            item.transform.Find("gold").GetComponent<Text>().text = signInDataList[i].goldCount + string.Empty;
            item.transform.Find("diamond").GetComponent<Text>().text = signInDataList[i].diamondCount + string.Empty;
            claimedObjList.Add(item.transform.Find("claimed").gameObject);
            item.SetActive(true);
        }
    }

    private void Register()
    {
        closeBtn.onClick.AddListener(OnClickClose);
        claimBtn.onClick.AddListener(OnClickClaim);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        RefreshStatus();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        Destroy(gameObject);
    }

    private void Update()
    {
        // Runs every frame so the countdown and button visibility follow the timer while the view
        // is open.
        RefreshStatus();
    }

    private void OnClickClose()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Pop();
    }

    private void OnClickClaim()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        dailyTimer.Refresh();
        // When the timer isn't ready, the click only redraws the view.
        if (dailyTimer.IsReady)
        {
            // Example: ContinuePeriods 2 means entries 0 to 2 are claimed, so this pays entry 3,
            // which is shown as day 4.
            int day = dailyTimer.ContinuePeriods + 1;
            StrategyGameData.Instance.profile.Gold += signInDataList[day].goldCount;
            StrategyGameData.Instance.profile.Diamond += signInDataList[day].diamondCount;
            dailyTimer.Claim();

            // 最后一天领完，签到结束
            if (day == signInDataList.Count - 1)
            {
                PlayerPrefs.SetInt("dailygiftend", 1);
                XJEventManager.Instance.PostNotification("DAILYGIFT_END", this, EventArgs.Empty);
            }
        }
        RefreshStatus();
    }

    /// <summary>
    /// 刷新已领取的天数和剩余时间
    /// </summary>
    private void RefreshStatus()
    {
        dailyTimer.Refresh();
        for (int i = 0; i < claimedObjList.Count; i++)
        {
            claimedObjList[i].SetActive(i <= dailyTimer.ContinuePeriods);
        }
        // The button hides once ContinuePeriods reaches the last index, for example 6 of 7
        // entries.
        claimBtn.gameObject.SetActive(dailyTimer.ContinuePeriods < signInDataList.Count - 1);

        if (dailyTimer.IsReady)
        {
            timeText.text = string.Empty;
        }
        else
        {
            int time = dailyTimer.GetTimeToClaim();
            // Example: 3725 seconds shows as 01:02:05.
            timeText.text = LTLocalization.GetText("1062") + string.Format("{0:D2}:{1:D2}:{2:D2}", time / 3600, time / 60 % 60, time % 60);
        }
    }
}

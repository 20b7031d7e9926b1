/*
 * Grants the current stage's rewards when the view is built and pauses game time while it is
 * shown. On confirm, it loads the home scene in map mode and resumes time. Reward runs from
 * InitOnce, so it pays once per view instance. It adds the stage's gold, adds its experience
 * unless the profile is already full, and recomputes the level of character 1000 from total
 * experience. Main progress moves forward only for the newest stage.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 胜利界面：发放关卡的金币与经验奖励，打通最新关卡时推进主线进度，确认后回到地图
/// </summary>
public class WinView : BaseView
{
    private Text rewardTitleText;
    private Text goldText;
    private Text expText;
    private Text confirmText;
    private Button confirmBtn;

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);

        rewardTitleText = transform.Find("bg/img_reward/txt_title").GetComponent<Text>();
        goldText = transform.Find("bg/img_reward/img_coin/Text").GetComponent<Text>();
        expText = transform.Find("bg/img_reward/img_exp/Text").GetComponent<Text>();
        confirmText = transform.Find("bg/btn_makesure/Text").GetComponent<Text>();
        confirmBtn = transform.Find("bg/btn_makesure").GetComponent<Button>();

        rewardTitleText.text = LTLocalization.GetText("1028");
        confirmText.text = LTLocalization.GetText("1018");
        confirmBtn.onClick.AddListener(OnClickMakeSure);

        AudioManager.Instance.PlayTone("shengli");
        Reward();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        TimeManager.Instance.Pause(true);
    }

    /// <summary>
    /// 发放奖励，推进进度
    /// </summary>
    private void Reward()
    {
        StrategyGameProfile profile = StrategyGameData.Instance.profile;
        string stageId = StrategyGameData.Instance.currentStageId;
        StageData stageData = StrategyGameData.Instance.stageDataConfig.stageDataDictionary[stageId];

        // Shows the full stage amounts even when the experience is not added.
        goldText.text = "+" + stageData.goldAward;
        expText.text = "+" + stageData.exp;

        profile.Gold += stageData.goldAward;
        // The fullness check uses the experience from before this award.
        if (!profile.IsExpFull(profile.Exp))
        {
            profile.Exp += stageData.exp;
        }
        StrategyGameData.Instance.characterDataConfig.characterDataDictionary["1000"].Level = profile.ExpToLevel(profile.Exp);

        //只有打通当前最新的关卡才推进进度与新手引导（从 11006 起跳过已完成的步骤），重打旧关卡不会倒退
        if (stageId == profile.MainMissionProgress)
        {
            Singleton<XJEventManager>.Instance.PostNotification("GUIDE_EVENT_START", this, new GuideEvent("11006"));
            // "-1" marks the final stage; progress then stays on it and only the clearance flag is
            // stored.
            if (stageData.nextStageId != "-1")
            {
                profile.MainMissionProgress = stageData.nextStageId;
            }
            else
            {
                //最后一关：全部通关
                PlayerPrefs.SetInt("ClearanceStage", 1);
            }
        }
    }

    private void OnClickMakeSure()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        SMSceneManager.Instance.LoadScreen("HomeScene");
        HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.HomeView_Map;
        // Reverses the pause set in OnEnter.
        TimeManager.Instance.UnPause(true);
    }
}

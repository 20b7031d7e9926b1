/*
 * Shows the current and next-level stats of the character whose id is UpgradePlayerContext.ID, and
 * offers coin, video and diamond buttons to buy the next level. Level counts purchased grow
 * entries. Level 0 means the base stats on CharacterData, level n means growList[n - 1], and the
 * next level's stats and prices come from growList[level]. Each button reports a purchase through
 * Success, which raises Level, calls the context's upgrade callback and redraws through Refresh.
 * The character is chosen once, in InitOnce.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 角色升级：显示当前与下一级的攻击、防御、血量，付费升一级（价格为下一级的成长数据），满级后按钮显示满级
/// </summary>
public class UpgradePlayerView : BaseView
{
    Text txt_level;
    Text txt_atkBefore;
    Text txt_defBefore;
    Text txt_liveBefore;
    Text txt_atkAfter;
    Text txt_defAfter;
    Text txt_liveAfter;
    ButtonCoin btn_coinUpgrade;
    ButtonAds btn_videoUpgrade;
    ButtonDiamond btn_diamondUpgrade;
    Button btn_close;
    Transform up_after;
    CharacterData characterData;

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        characterData = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[UpgradePlayerContext.ID];
        txt_level = transform.Find("bg/LV").GetComponent<Text>();
        txt_atkBefore = transform.Find("bg/upgrade_before/attack/Text").GetComponent<Text>();
        txt_defBefore = transform.Find("bg/upgrade_before/defense/Text").GetComponent<Text>();
        txt_liveBefore = transform.Find("bg/upgrade_before/live/Text").GetComponent<Text>();
        txt_atkAfter = transform.Find("bg/upgrade_after/attack/Text").GetComponent<Text>();
        txt_defAfter = transform.Find("bg/upgrade_after/defense/Text").GetComponent<Text>();
        txt_liveAfter = transform.Find("bg/upgrade_after/live/Text").GetComponent<Text>();
        btn_coinUpgrade = transform.Find("bg/ButtonList/gold/ButtonUP_Unlock").GetComponent<ButtonCoin>();
        btn_videoUpgrade = transform.Find("bg/ButtonList/ads/ButtonUP_Unlock (1)").GetComponent<ButtonAds>();
        btn_diamondUpgrade = transform.Find("bg/ButtonList/diamond/ButtonUP_Unlock (2)").GetComponent<ButtonDiamond>();
        btn_close = transform.Find("bg/Button_close").GetComponent<Button>();
        up_after = transform.Find("bg/upgrade_after");
        btn_close.onClick.AddListener(OnClickClose);
        Refresh();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        gameObject.SetActive(true);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        Destroy(gameObject);
    }

    private void Refresh()
    {
        int level = characterData.Level;
        // Displayed one above Level, so Level 0 shows LV.1.
        txt_level.text = "LV." + (level + 1);
        //0级为角色本身的属性
        if (level == 0)
        {
            txt_atkBefore.text = characterData.attack.ToString();
            txt_defBefore.text = characterData.defence.ToString();
            txt_liveBefore.text = characterData.hp.ToString();
        }
        else
        {
            // Example: Level 2 shows growList[1] as the current stats and growList[2] as the next.
            txt_atkBefore.text = characterData.growList[level - 1].attack.ToString();
            txt_defBefore.text = characterData.growList[level - 1].defence.ToString();
            txt_liveBefore.text = characterData.growList[level - 1].hp.ToString();
        }
        //满级：只留金币按钮显示满级
        if (level == characterData.growList.Count)
        {
            up_after.gameObject.SetActive(false);
            btn_coinUpgrade.Init(characterData.zendaRaObject, Success, true);
            btn_videoUpgrade.transform.parent.gameObject.SetActive(false);
            btn_diamondUpgrade.transform.parent.gameObject.SetActive(false);
            return;
        }
        CharacterGrowData next = characterData.growList[level];
        txt_atkAfter.text = next.attack.ToString();
        txt_defAfter.text = next.defence.ToString();
        txt_liveAfter.text = next.hp.ToString();
        // A negative price hides that payment option for this level.
        btn_coinUpgrade.transform.parent.gameObject.SetActive(next.goldNeed >= 0);
        btn_videoUpgrade.transform.parent.gameObject.SetActive(next.adsNeed >= 0);
        btn_diamondUpgrade.transform.parent.gameObject.SetActive(next.diamondNeed >= 0);
        btn_coinUpgrade.Init(next, Success);
        btn_videoUpgrade.Init(next, Success);
        btn_diamondUpgrade.Init(next, Success);
    }

    private void Success()
    {
        // Level is raised before the callback runs. So when the callback is PlayerScroll's
        // OnCharacterUpgrade, AddPlayerLevel receives the new level.
        characterData.Level++;
        UpgradePlayerContext.Instance.characterUpgradeEvent(UpgradePlayerContext.Instance.csi);
        Refresh();
    }

    private void OnClickClose()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Pop();
    }
}

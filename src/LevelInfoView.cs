/*
 * Shows a stage's details before a fight. LevelInfoContext stores the stage id in a static field,
 * and the view copies it in InitOnce, localizes the labels and looks up the stage's description,
 * gold award and enemy preview icons. Close pops the context, confirm pushes character selection,
 * and start records the stage and main-mission mode before loading FightScene. Exiting destroys
 * the view's object, while pause and resume only hide and show it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 关卡信息界面
/// </summary>
public class LevelInfoContext : BaseContext
{
    /// <summary>
    /// Static so the view can read it without a reference to the context; the parameterless
    /// constructor leaves the last stored value in place.
    /// </summary>
    public static string ID;

    public LevelInfoContext() : base(new UIType("View/HomeScene/LevelInfo"))
    {

    }

    public LevelInfoContext(string id) : base(new UIType("View/HomeScene/LevelInfo"))
    {
        ID = id;
    }
}
public class LevelInfoView:BaseView
{
    private Text txt_title;
    private Text txt_reward;
    private Text txt_coinNum;
    private Text txt_challenge;
    private Text txt_describe;
    private Text txt_confirm;
    private Image img_enemy;

    private Button btn_close;
    private Button btn_confirm;
    private Button btn_startGame;

    private Transform enemies;
    private string ID;

    /// <summary>
    /// Needs at least as many entries as the stage's preview list, since Refresh indexes it by
    /// preview position.
    /// </summary>
    [SerializeField]
    private List<Transform> enemyTrans;//敌人的位置
    
    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        ID = LevelInfoContext.ID;
        GetElements();
        AddListener();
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
        // Exit destroys the object rather than just hiding it as OnPause does.
        Destroy(gameObject);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        this.gameObject.SetActive(false);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 获取控件
    /// </summary>
    private void GetElements()
    {
        txt_title = transform.Find("bg/txt_title/").GetComponent<Text>();
        txt_reward = transform.Find("bg/txt_coin").GetComponent<Text>();
        txt_coinNum = transform.Find("bg/txt_coin/txt_coin").GetComponent<Text>();
        txt_challenge = transform.Find("bg/Button/Text").GetComponent<Text>();
        txt_describe = transform.Find("bg/img_describe/txt_describe").GetComponent<Text>();
        txt_confirm = transform.Find("bg/Button (1)/Text").GetComponent<Text>();
        btn_close = transform.Find("bg/btn_close").GetComponent<Button>();
        btn_startGame = transform.Find("bg/Button").GetComponent<Button>();
        btn_confirm = transform.Find("bg/Button (1)").GetComponent<Button>();
        enemies = transform.Find("bg/EnemyList");
        // Only CN and EN swap the description font; other languages keep the prefab's font.
        switch (LTLocalization.LanguageType)
        {
            case LanguageType.CN:
                txt_describe.font = Resources.Load<Font>("fonts/汉仪粗圆简");
                break;
            case LanguageType.EN:
                txt_describe.font = Resources.Load<Font>("fonts/Berlin Sans FB Demi");
                break;
        }

        txt_title.text = LTLocalization.GetText("1030");
        txt_reward.text = LTLocalization.GetText("1020");
        txt_confirm.text = LTLocalization.GetText("3");
        txt_challenge.text = LTLocalization.GetText("1022");

        string describeID = StrategyGameData.Instance.stageDataConfig.stageDataDictionary[ID].id;
        // The description key is the stage's id plus 2000, e.g. id "5" gives "2005"; a non-numeric
        // id makes Convert.ToInt32 throw.
        describeID = (Convert.ToInt32(describeID) + 2000).ToString();
        txt_describe.text = LTLocalization.GetText(describeID);
    }

    /// <summary>
    /// 注册委托事件
    /// </summary>
    private void AddListener()
    {
        btn_close.onClick.AddListener(OnClickClose);
        btn_startGame.onClick.AddListener(OnClickStartGame);
        btn_confirm.onClick.AddListener(OnClickConfirm);
    }
    //------------------------------按钮点击事件----------------------

    /// <summary>
    /// 关闭界面
    /// </summary>
    private void OnClickClose()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Pop();
    }

    private void OnClickConfirm()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Push(new FightCharacterSelectContext());
    }

    /// <summary>
    /// 跳转到战斗场景
    /// </summary>
    private void OnClickStartGame()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        // Stage id and mode are stored on StrategyGameData before the scene load is requested.
        StrategyGameData.Instance.currentStageId = ID;
        StrategyGameData.Instance.currentGameMode = GameMode.MainMission;
        SMSceneManager.Instance.LoadScreen("FightScene");
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    private void Refresh()
    {
        txt_coinNum.text = StrategyGameData.Instance.stageDataConfig.stageDataDictionary[ID].goldAward.ToString();
        List<string> enemyIds = StrategyGameData.Instance.stageDataConfig.stageDataDictionary[ID].stagePreviewList;
        // Each previewed enemy gets an Image added to its slot. The icon is picked by the enemy's
        // position in characterDataList, so playerIconSprites must follow the same order. An enemy
        // not found in the list gives -1, which is an out-of-range index.
        for (int i = 0; i < enemyIds.Count; i++)
        {
            Image enemySprite = enemyTrans[i].gameObject.AddComponent<Image>();
            int index = StrategyGameData.Instance.characterDataConfig.characterDataList.
                IndexOf(StrategyGameData.Instance.characterDataConfig.characterDataDictionary[enemyIds[i]]);
            enemySprite.sprite = WarriorGameData.Instance.UISpriteArray.playerIconSprites[index];
            enemySprite.SetNativeSize();
        }
    }
}

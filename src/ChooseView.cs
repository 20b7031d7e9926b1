/*
 * A mode-select view on the context stack. InitOnce binds three buttons under "bg". OnEnter shows
 * the view, OnPause and OnResume hide and show it while another context is on top, and OnExit
 * hides it. Story mode pushes MapContext and posts a guide start event. Endless mode sets the game
 * mode and loads FightScene without going through the map. Close pops this context.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 模式选择界面：剧情模式进入地图，无尽模式直接进入战斗
/// </summary>
public class ChooseView : BaseView
{
    private Button btn_story;
    private Button btn_endless;
    private Button btn_close;

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        btn_story = transform.Find("bg/Button_story").GetComponent<Button>();
        btn_endless = transform.Find("bg/Button_endless").GetComponent<Button>();
        btn_close = transform.Find("bg/Button_close").GetComponent<Button>();

        btn_story.onClick.AddListener(OnClickStory);
        btn_endless.onClick.AddListener(OnClickEndless);
        btn_close.onClick.AddListener(OnClickClose);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        gameObject.SetActive(true);
        // 从战斗返回地图：直接进入地图（MapView 读取并重置 enterHomeSceneMode）
        if (HomeSceneManager.enterHomeSceneMode == EnterHomeSceneMode.HomeView_Map)
        {
            ContextManager.Instance.Push(new MapContext());
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        gameObject.SetActive(false);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        gameObject.SetActive(false);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 剧情模式：打开地图，并开始地图上的第一步引导（已完成的引导由 GuideManager 跳过）
    /// </summary>
    private void OnClickStory()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Push(new MapContext());
        // The guide event is posted after the map context has been pushed, with its id passed as a
        // string.
        Singleton<XJEventManager>.Instance.PostNotification("GUIDE_EVENT_START", this, new GuideEvent("11003"));
    }

    /// <summary>
    /// 无尽模式
    /// </summary>
    private void OnClickEndless()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        // The mode is set before the scene load, so the fight scene finds Endless when it starts.
        // Story mode does not set a mode in this view.
        StrategyGameData.Instance.currentGameMode = GameMode.Endless;
        SMSceneManager.Instance.LoadScreen("FightScene");
    }

    private void OnClickClose()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Pop();
    }
}

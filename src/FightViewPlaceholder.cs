using System;
using ZendaRa;

/// <summary>
/// Holds the place of the battle HUD (prefab View/Common/FightView) until its view is written: a view without
/// controls, so that FightSceneManager.Init can push FightViewContext and go on to the enemy waves, and that
/// tells the end of the battle in the log, where the HUD will open the win or fail view.
/// </summary>
public class FightViewPlaceholder : BaseView
{
    void OnEnable()
    {
        Singleton<XJEventManager>.Instance.AddListener("GAME_WIN", OnGameWin);
        Singleton<XJEventManager>.Instance.AddListener("GAME_FAIL", OnGameFail);
    }

    void OnDisable()
    {
        Singleton<XJEventManager>.Instance.RemoveListener("GAME_WIN", OnGameWin);
        Singleton<XJEventManager>.Instance.RemoveListener("GAME_FAIL", OnGameFail);
    }

    void OnGameWin(object sender, EventArgs e)
    {
        Debugx.Log("GAME_WIN");
    }

    void OnGameFail(object sender, EventArgs e)
    {
        Debugx.Log("GAME_FAIL");
    }
}

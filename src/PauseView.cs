/*
 * Pause menu that finds its buttons and labels by child path under box_2, fills the labels from
 * LTLocalization and wires the click handlers once in InitOnce. Entering the view pauses
 * TimeManager; exiting unpauses it and destroys the view's GameObject. The music and sound buttons
 * flip AudioManager flags and redraw their on/off icons, while close and continue pop the context
 * stack. Exit pushes a tip context in Endless mode or loads the home scene in Normal mode.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class PauseView : BaseView {

    private Button music;
    private Button sound;
    private Button exit;
    private Button close;
    private Button Continue;
    private Text musicText;
    private Text soundText;
    private Text quitGame;
    private Text title;
    private Text resume;

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        // Init must run before Regist, because Regist adds listeners to the Button fields that
        // Init assigns.
        Init();
        Regist();
    }

    public override void OnEnter(BaseContext context)
    {
        // Time is paused before the base enter logic and resumed only after the base exit logic,
        // so the pause covers the whole time the view is active.
        TimeManager.Instance.Pause(true);
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        TimeManager.Instance.UnPause(true);
        // The view object is destroyed rather than hidden, so its found references and listeners
        // do not outlive the exit.
        Destroy(gameObject);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }

    private void OnClickMusic()
    {
        // The refresh reads AudioManager.MusicStatus, so it must follow the toggle to show the new
        // state; OnClickSound does the same with SoundStatus.
        ZendaRa.AudioManager.Instance.MusicStatus = !AudioManager.Instance.MusicStatus;
        RefreshMusicButton();
        ZendaRa.AudioManager.Instance.PlayTone("UI_Click");
    }

    private void OnClickSound()
    {
        ZendaRa.AudioManager.Instance.SoundStatus = !AudioManager.Instance.SoundStatus;
        RefreshSoundButton();
        ZendaRa.AudioManager.Instance.PlayTone("UI_Click");
    }

    private void OnClickClose()
    {
        ZendaRa.AudioManager.Instance.PlayTone("UI_Click");
        ContextManager.Instance.Pop();
    }

    private void OnClickExit()
    {
        ZendaRa.AudioManager.Instance.PlayTone("UI_Click");
        // Endless mode pushes a tip context keyed "1037" and returns; Normal mode leaves the scene
        // directly; any other mode only plays the click.
        if (StrategyGameData.Instance.currentGameMode == GameMode.Endless)
        {
            ContextManager.Instance.Push(new CommonTipContext("1037", false, true, false));
            return;
        }
        if (StrategyGameData.Instance.currentGameMode == GameMode.Normal)
        {
            SMSceneManager smm = new SMSceneManager();
            smm.LoadScreen("HomeScene");
            HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.HomeView_Map;
            // This path leaves without popping the context, so the pause started in OnEnter is
            // undone here instead.
            ZendaRa.TimeManager.Instance.UnPause(true);
        }
    }
    private void OnclickContinue()
    {
        ContextManager.Instance.Pop();
    }

    private void Init()
    {
        // Every child is found by a fixed path under box_2; Find returns null for a missing path
        // and GetComponent on it then throws, so renaming a child in the prefab breaks this view.
        music = transform.Find("box_2/Button_music").GetComponent<Button>();
        sound = transform.Find("box_2/Button_sound").GetComponent<Button>();
        close = transform.Find("box_2/Button_close").GetComponent<Button>();
        exit = transform.Find("box_2/Button_suggestion").GetComponent<Button>();
        musicText = transform.Find("box_2/Button_music/Text").GetComponent<Text>();
        soundText = transform.Find("box_2/Button_sound/Text").GetComponent<Text>();
        quitGame = transform.Find("box_2/Button_suggestion/Text").GetComponent<Text>();
        title = transform.Find("box_2/titlebg/title").GetComponent<Text>();
        resume = transform.Find("box_2/Button_continue/Text").GetComponent<Text>();
        Continue = transform.Find("box_2/Button_continue").GetComponent<Button>();
        RefreshMusicButton();
        RefreshSoundButton();
        quitGame.text = LTLocalization.GetText("1023");
        title.text = LTLocalization.GetText("1025");
        resume.text = LTLocalization.GetText("1024");
    }


    /// <summary>
    /// Picks the label text and which of the musicOn/musicOff children is active from MusicStatus;
    /// exactly one of the two is left active.
    /// </summary>
    public void RefreshMusicButton()
    {
        if (AudioManager.Instance.MusicStatus)
        {
            musicText.text = LTLocalization.GetText("1001");
            transform.Find("box_2/Button_music/musicOn").gameObject.SetActive(true);
            transform.Find("box_2/Button_music/musicOff").gameObject.SetActive(false);
        }
        else
        {
            musicText.text = LTLocalization.GetText("1002");
            transform.Find("box_2/Button_music/musicOn").gameObject.SetActive(false);
            transform.Find("box_2/Button_music/musicOff").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same pattern as RefreshMusicButton, driven by SoundStatus and the soundOn/soundOff children.
    /// </summary>
    public void RefreshSoundButton()
    {
        if (AudioManager.Instance.SoundStatus)
        {
            soundText.text = LTLocalization.GetText("1031");
            transform.Find("box_2/Button_sound/soundOn").gameObject.SetActive(true);
            transform.Find("box_2/Button_sound/soundOff").gameObject.SetActive(false);
        }
        else
        {
            soundText.text = LTLocalization.GetText("1032");
            transform.Find("box_2/Button_sound/soundOn").gameObject.SetActive(false);
            transform.Find("box_2/Button_sound/soundOff").gameObject.SetActive(true);
        }
    }

    private void Regist()
    {
        music.onClick.AddListener(OnClickMusic);
        sound.onClick.AddListener(OnClickSound);
        exit.onClick.AddListener(OnClickExit);
        close.onClick.AddListener(OnClickClose);
        Continue.onClick.AddListener(OnclickContinue);
    }

}

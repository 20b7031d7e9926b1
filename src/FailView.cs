/*
 * Builds the defeat screen. InitOnce finds its texts and buttons by hierarchy path, wires the
 * click handlers, sets the localized labels and plays the failure tone. OnEnter pauses time
 * through TimeManager. Each button handler plays a click sound, loads a scene and unpauses. Three
 * of them return to HomeScene and choose the home view through enterHomeSceneMode, while refight
 * reloads FightScene.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;


public class FailView : BaseView
{
    
    private Text titleText;
    private Text upgradePlayerText;
    private Text upgradeSwitchText;
    private Text refightText;
    private Text confirmText;

    private Button buttonUpgradePlayer;
    private Button buttonSwitchPlayer;
    private Button buttonQuit;
    private Button buttonRefight;

    private GameObject titleImg;

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);

        // Paths are relative to this view. If a child is renamed, Find returns null and the
        // GetComponent call throws.
        titleText = transform.Find("FailViewBG/box_title/title").GetComponent<Text>();
        titleImg = transform.Find("FailViewBG/box_title/Image").gameObject;
        upgradePlayerText = transform.Find("FailViewBG/ButtonUpgrade/Text").GetComponent<Text>();
        upgradeSwitchText = transform.Find("FailViewBG/ButtonSwitchPlayer/Text").GetComponent<Text>();
        refightText = transform.Find("ButtonRefight/Text").GetComponent<Text>();
        confirmText = transform.Find("ButtonQuit/Text").GetComponent<Text>();

        buttonUpgradePlayer = transform.Find("FailViewBG/ButtonUpgrade").GetComponent<Button>();
        buttonSwitchPlayer = transform.Find("FailViewBG/ButtonSwitchPlayer").GetComponent<Button>();
        buttonQuit = transform.Find("ButtonQuit").GetComponent<Button>();
        buttonRefight = transform.Find("ButtonRefight").GetComponent<Button>();

        buttonUpgradePlayer.onClick.AddListener(OnClickButtonUpgrade);
        buttonSwitchPlayer.onClick.AddListener(OnClickButtonSwitchPlayer);
        buttonQuit.onClick.AddListener(OnClickButtonQuit);
        buttonRefight.onClick.AddListener(OnClickButtonRefight);


        // When the PlayerPrefs key "17001" is absent, only the refight button stays enabled. A
        // disabled Button component ignores clicks.
        if (PlayerPrefs.HasKey("17001"))
        {
            buttonUpgradePlayer.enabled = true;
            buttonSwitchPlayer.enabled = true;
            buttonQuit.enabled = true;
            buttonRefight.enabled = true;
        }
        else
        {
            buttonUpgradePlayer.enabled = false;
            buttonSwitchPlayer.enabled = false;
            buttonQuit.enabled = false;
            buttonRefight.enabled = true;
        }
        AudioManager.Instance.PlayTone("shibai");
        // English shows the image title. Every other language shows the text title instead.
        switch (LTLocalization.LanguageType)
        {
            case LanguageType.EN:
                titleImg.SetActive(true);
                titleText.gameObject.SetActive(false);
                break;
            default:
                titleImg.SetActive(false);
                titleText.gameObject.SetActive(true);
                break;
        }
        // The title text is assigned even when its object is hidden, so switching language later
        // needs no reassignment here.
        titleText.text = LTLocalization.GetText("23");
        upgradePlayerText.text = LTLocalization.GetText("24");
        upgradeSwitchText.text = LTLocalization.GetText("25");
        refightText.text = LTLocalization.GetText("26");
        confirmText.text = LTLocalization.GetText("1018");
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Each click handler below calls UnPause(true) to undo this pause.
        TimeManager.Instance.Pause(true);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }

    private void OnClickButtonUpgrade()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        SMSceneManager.Instance.LoadScreen("HomeScene");
        // The three home handlers differ only in this mode value.
        HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.HomeView_Character;
        TimeManager.Instance.UnPause(true);
    }

    private void OnClickButtonSwitchPlayer()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        SMSceneManager.Instance.LoadScreen("HomeScene");
        HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.HomeView;
        TimeManager.Instance.UnPause(true);
    }

    private void OnClickButtonQuit()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        SMSceneManager.Instance.LoadScreen("HomeScene");
        HomeSceneManager.enterHomeSceneMode = EnterHomeSceneMode.HomeView_Map;
        TimeManager.Instance.UnPause(true);
    }

    private void OnClickButtonRefight()
    {
        AudioManager.Instance.PlayTone("UI_Click");
        // Refight sets no home mode, because it reloads the fight scene directly.
        SMSceneManager.Instance.LoadScreen("FightScene");
        TimeManager.Instance.UnPause(true);
    }
}

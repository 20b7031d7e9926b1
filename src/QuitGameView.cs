/*
 * Shows a localized quit prompt with two buttons. InitOnce looks up the buttons and texts by child
 * path, fills the texts from localization keys and wires the handlers: confirm kills the current
 * process, and cancel pops the top context. OnEnter and OnExit only toggle the GameObject. The
 * static Instance points at the view only while it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;
using ZendaRa;

public class QuitGameView : BaseView
{
    public static QuitGameView Instance;

    private Button quitYes;
    private Button quitNo;

    private Text describe;

    private Text quitYesText;
    private Text quitNoText;

    private void OnEnable()
    {
        Instance = this;
    }
    private void OnDisable()
    {
        Instance = null;
    }

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        quitYes = transform.Find("bg/confirm").GetComponent<Button>();
        quitNo = transform.Find("bg/cancel").GetComponent<Button>();

        describe = transform.Find("bg/Text").GetComponent<Text>();

        quitYesText = transform.Find("bg/confirm/Text").GetComponent<Text>();
        quitNoText = transform.Find("bg/cancel/Text").GetComponent<Text>();

        describe.text = LTLocalization.GetText("17");
        quitYesText.text = LTLocalization.GetText("1018");
        quitNoText.text = LTLocalization.GetText("1019");

        quitYes.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone("UI_Click");
            // Kill ends the process immediately, so no further frame or quit callback runs after
            // the click tone is requested.
            Process.GetCurrentProcess().Kill();
        });

        quitNo.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone("UI_Click");
            // Cancel only pops the top context and does not touch the view directly.
            Singleton<ContextManager>.Instance.Pop();
        });
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        gameObject.SetActive(true);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // Hiding instead of destroying keeps the found references and added listeners attached to
        // this object.
        gameObject.SetActive(false);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }
}

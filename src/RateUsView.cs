/*
 * Shows a rate-us prompt with confirm, cancel and a checkbox that turns the popup off. InitOnce
 * finds the three buttons by child path and wires them, and each click plays the UI tone first.
 * Confirm calls Utility.RateUs and leaves the prompt open. Cancel pops the top context. The
 * checkbox flips the framework's AllowRateusPopup flag. The view is destroyed on exit rather than
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;


public class RateUsView :BaseView
{
    private Button yes;
    private Button no;
    private Button tickCheck;

    public RateUsView()
    {
    }

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);

         yes = transform.Find("bg/confirm").GetComponent<Button>();
        no = transform.Find("bg/cancel").GetComponent<Button>();
        tickCheck = transform.Find("bg/checkTick").GetComponent<Button>();

        yes.onClick.AddListener(() => {
            AudioManager.Instance.PlayTone("UI_Click");
            Utility.RateUs();
        });
        no.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone("UI_Click");
            Singleton<ContextManager>.Instance.Pop();
        });
        tickCheck.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayTone("UI_Click");
            // The flag is flipped before the tick is redrawn, so the branch below reads the new
            // value.
            ZendaRaFramework.Instance.AllowRateusPopup = !ZendaRaFramework.Instance.AllowRateusPopup;
            // The tick mark is shown when the popup is disallowed: if the flag was true, a click
            // makes it false and duihao is turned on, and a second click reverses both.
            if (!ZendaRaFramework.Instance.AllowRateusPopup) {
                transform.Find("bg/checkTick/duihao").gameObject.SetActive(true);
            } else {
                transform.Find("bg/checkTick/duihao").gameObject.SetActive(false);
            }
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
        // Destroying on exit means nothing of this prompt survives a pop.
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
}

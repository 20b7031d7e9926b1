/*
 * Shows a tip with localized text and two buttons, loaded from the prefab path its context holds.
 * On entry it records NoDiamond as the shared return type on AcitivityConfirmView and shows
 * itself. The left button pops the context stack and the right one pushes a BuyCoinContext. When
 * the view resumes it pops right away, so coming back to it from a pushed screen also closes it.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class NoDiamondTipContext : ZendaRa.BaseContext
{
	public NoDiamondTipContext() : base(new ZendaRa.UIType("View/HomeScene/NoDiamondTipView")) { }
}
public class NoDiamondTipView : ZendaRa.BaseView
{
	Button buttonReturn;
    Text describeText;
    Text cancelText;
    Text confirmText;
    Button cancelBtn;
    Button confirmBtn;



    void InitChooseViewOnce()
    {
        // Each Find path must match the prefab's hierarchy, because a missing child makes Find
        // return null and the GetComponent call then throws.
        describeText = this.transform.Find("bg/bg/decribe").GetComponent<Text>();
        cancelText = this.transform.Find("bg/Button_left/Text (1)").GetComponent<Text>();
        confirmText = this.transform.Find("bg/Button_right/Text (1)").GetComponent<Text>();
        cancelBtn = this.transform.Find("bg/Button_left").GetComponent<Button>();
        confirmBtn = this.transform.Find("bg/Button_right").GetComponent<Button>();
        describeText.text = ZendaRa.LTLocalization.GetText("13");
        cancelText.text = ZendaRa.LTLocalization.GetText("1019");
        confirmText.text = ZendaRa.LTLocalization.GetText("1018");
    }

    void Register()
    {
        cancelBtn.onClick.AddListener(OnClickButtonReturn);
        confirmBtn.onClick.AddListener(OnClickButtonConfirm);
    }


    //初始化
    public override void InitOnce(ZendaRa.BaseContext context)
    {
        base.InitOnce(context);
		InitChooseViewOnce();
        // Register must run after InitChooseViewOnce, because it uses the button fields that call
        // fills and they would still be null before it.
        Register();
    }

    //进入任务栈
    public override void OnEnter(ZendaRa.BaseContext context)
    {
        base.OnEnter(context);
		AcitivityConfirmView.Instance.returnType = ReturnType.NoDiamond;
         this.gameObject.SetActive(true);
    }

    //退出任务栈
    public override void OnExit(ZendaRa.BaseContext context)
    {
        base.OnExit(context);
        this.gameObject.SetActive(false);
    }

    //暂停当前View
    public override void OnPause(ZendaRa.BaseContext context)
    {
        base.OnPause(context);
		this.gameObject.SetActive(false);
    }

    //返回当前View
    public override void OnResume(ZendaRa.BaseContext context)
    {
        base.OnResume(context);
        this.gameObject.SetActive(true);
		// Pops as soon as the view resumes, so the tip closes once the screen pushed above it is
		// popped.
		ZendaRa.Singleton<ZendaRa.ContextManager>.Instance.Pop ();
    }
	void OnClickButtonReturn()
	{
		ZendaRa.AudioManager.Instance.PlayTone("UI_Click");
		ZendaRa.Singleton<ZendaRa.ContextManager>.Instance.Pop ();
	}
    void OnClickButtonConfirm()
    {
        ZendaRa.AudioManager.Instance.PlayTone("UI_Click");
        ZendaRa.Singleton<ZendaRa.ContextManager>.Instance.Push(new BuyCoinContext());
    }
}

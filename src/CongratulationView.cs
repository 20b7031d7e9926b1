/*
 * Shows a reward popup for an amount of gold. InitOnce finds the child controls by path, sets the
 * localized button label once and wires both buttons to pop the context. On each entry it reads
 * CongratulationContext.Instance rather than its context argument, picks the gold sprite by image
 * name, prints the amount, sets AcitivityConfirmView's returnType and shows itself. Exit only
 * hides the object, so the same view is reused.
 */
using ZendaRa;
using UnityEngine.UI;
public class CongratulationView:BaseView
{

    #region 类内成员
    Button buttonReturn;
    Text describeText;

    Text  confirmText;
    Button confirmBtn;

    Image goldImg;
    #endregion

    #region 继承BaseView
    /// <summary>
    /// 初始化界面成员
    /// </summary>
    void InitChooseViewOnce()
    {
        buttonReturn = transform.Find("bg/Button_close").GetComponent<Button>();
        describeText= transform.Find("bg/gold/Image/Text").GetComponent<Text>();
        confirmBtn = transform.Find("bg/Button").GetComponent<Button>();
        confirmText = transform.Find("bg/Button/Text (1)").GetComponent<Text>();
        goldImg = transform.Find("bg/gold/gold1").GetComponent<Image>();
        // Localization key 1018 is applied once here, not on every entry.
        confirmText.text = LTLocalization.GetText("1018");
    }
    /// <summary>
    /// 事件注册
    /// </summary>
    void Register()
    {
        buttonReturn.onClick.AddListener(OnClickButtonReturn);
        confirmBtn.onClick.AddListener(OnClickButtonReturn);
    }

    public override void InitOnce(BaseContext context)
    {
        base.InitOnce(context);
        InitChooseViewOnce();
        Register();
    }
    #endregion

    #region 继承BaseView 从栈中
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Only gold1, gold2 and gold3 map to sprite indices 0, 1 and 2; any other name leaves the
        // sprite from the previous showing.
        switch (CongratulationContext.Instance.imageName)
        {
            case "gold1":
                goldImg.sprite = WarriorGameData.Instance.UISpriteArray.CongratulationViewArray[0];
                break;
            case "gold2":
                goldImg.sprite = WarriorGameData.Instance.UISpriteArray.CongratulationViewArray[1];
                break;
            case "gold3":
                goldImg.sprite = WarriorGameData.Instance.UISpriteArray.CongratulationViewArray[2];
                break;
        }
        // Appending string.Empty turns the int into text, so 500 becomes "500".
        describeText.text = CongratulationContext.Instance.goldNum + string.Empty;
        // Reset to NormalBuy every time this popup is shown.
        AcitivityConfirmView.Instance.returnType = ReturnType.NormalBuy;
        gameObject.SetActive(true);
    }


    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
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
    #endregion
 
    #region 类内方法

    void OnClickButtonReturn()
    {
        // The close and confirm buttons both only pop the context; nothing is granted here.
        Singleton<ContextManager>.Instance.Pop();
    }

    #endregion
}

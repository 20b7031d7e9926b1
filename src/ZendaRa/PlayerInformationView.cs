/*
 * A stack-managed screen. InitOnce finds its buttons by fixed child paths under bg and wires their
 * clicks. Entering activates the object, exiting destroys it, and pausing hides the magic red
 * point. The magic and core buttons push new contexts on top, which pauses this view; close pops
 * the top context. Other code can show the red point through the static Instance and
 * DisplayRedPoint.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// 角色详情：进入魔法实验室和基地升级；魔法解锁后魔法按钮上显示红点
    /// </summary>
    public class PlayerInformationView : BaseView
    {
        public static PlayerInformationView Instance;

        private Button closeBtn;
        private Button magicLabBtn;
        private Button upgradeCoreBtn;
        private GameObject redPointObj;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            // Cleared on destroy, which OnExit triggers.
            Instance = null;
        }

        public override void InitOnce(BaseContext context)
        {
            base.InitOnce(context);
            // The paths are fixed. If a child is missing, Find returns null and the GetComponent
            // call then throws.
            closeBtn = transform.Find("bg/Button_close").GetComponent<Button>();
            magicLabBtn = transform.Find("bg/magic").GetComponent<Button>();
            upgradeCoreBtn = transform.Find("bg/core").GetComponent<Button>();
            redPointObj = transform.Find("bg/magic/redpoint").gameObject;
            closeBtn.onClick.AddListener(OnClickClose);
            magicLabBtn.onClick.AddListener(OnClickMagicLab);
            upgradeCoreBtn.onClick.AddListener(OnClickUpgradeCore);
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            // The only place here that shows the object; OnPause and OnResume leave its active
            // state alone.
            gameObject.SetActive(true);
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            // Destroyed rather than hidden. Any later instance starts with Initialized false and
            // runs InitOnce again.
            Destroy(gameObject);
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
            // OnResume is not overridden, so the red point stays hidden after returning from the
            // lab or core screen until DisplayRedPoint runs again.
            redPointObj.SetActive(false);
        }

        public void DisplayRedPoint()
        {
            redPointObj.SetActive(true);
        }

        private void OnClickMagicLab()
        {
            AudioManager.Instance.PlayTone("UI_Click");
            // Pushing pauses this view through ContextManager, which hides the red point.
            ContextManager.Instance.Push(new MagicLabContext());
        }

        private void OnClickUpgradeCore()
        {
            AudioManager.Instance.PlayTone("UI_Click");
            ContextManager.Instance.Push(new UpgradeCoreContext());
        }

        private void OnClickClose()
        {
            AudioManager.Instance.PlayTone("UI_Click");
            ContextManager.Instance.Pop();
        }
    }
}

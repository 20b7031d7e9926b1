/*
 * Shows the gold and diamond reward for one chapter's chest and lets the player claim it when the
 * state allows. InitOnce finds the controls, looks up the chapter named by
 * ChestRewardContext.Instance in the chapter config, and configures the claim button by chest
 * state. Claiming adds the rewards to the profile, marks the chapter Received in the ChestReward
 * int array in PlayerPrefs, and pops the context. Exit destroys the view's object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;
namespace ZendaRa
{
    public class ChestRewardView : BaseView
    {
        #region 私有字段
        private XJText receivedText;
        private Button receivedBtn;
        private Button returnBtn;
        private Text goldRewardText;
        private Text diamondRewardText;
        private int goldReward;
        private int diamondReward;
         
        private List<ChapterData> chapterDataList;
        private int chapterCount;
        #endregion

        #region 公有方法
        #region 继承自BaseView
        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            // The object is destroyed rather than hidden, so no field values carry over to a later
            // showing.
            GameObject.Destroy(this.gameObject);
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
        }

        public override void InitOnce(BaseContext context)
        {
            base.InitOnce(context);
            Init();
            Register();
        }
        #endregion
        #endregion

        #region 私有方法
        #region 初始化
        private void Init()
        {
            receivedText = transform.Find("bg/btn_makesure/Text").GetComponent<XJText>();
            receivedBtn = transform.Find("bg/btn_makesure").GetComponent<Button>();
            returnBtn = transform.Find("bg/return").GetComponent<Button>();
            goldRewardText = transform.Find("bg/img_reward/img_coin/Text").GetComponent<Text>();
            diamondRewardText = transform.Find("bg/img_reward/img_diamond/Text").GetComponent<Text>();
 
            chapterDataList = StrategyGameData.Instance.chapterConfig.ChapterDataList;
            // chapterCount sets the ChestReward array size when claiming.
            chapterCount = chapterDataList.Count;
            // Both calls read ChestRewardContext.Instance, so the context must exist before
            // InitOnce runs.
            GetReward();
            IsAllowReceived();
        }
        #endregion

        /// <summary>
        /// 注册事件
        /// </summary>
        private void Register()
        {
            returnBtn.onClick.AddListener(OnReturnBtnClick);
        }

        #region 事件回调
   

        private void OnReturnBtnClick()
        {
            Singleton<ContextManager>.Instance.Pop();
        }



        private void OnReceivedBtnClick()
        {
            StrategyGameData.Instance.profile.Gold += goldReward;
            StrategyGameData.Instance.profile.Diamond += diamondReward;

            int[] chestReward = new int[chapterCount];
            // When the key is absent, the arguments ask for chapterCount entries of 0.
            chestReward = PlayerPrefsX.GetIntArray("ChestReward", 0, chapterCount);
            // Chapters are 1-based, so chapter 3 writes index 2. The chapter must lie between 1
            // and the array length.
            chestReward[ChestRewardContext.Instance.chapter-1] = (int)ChestState.Received;
            PlayerPrefsX.SetIntArray("ChestReward", chestReward);

            Singleton<ContextManager>.Instance.Pop();
        }
        #endregion
 
        #region 游戏逻辑

        /// <summary>
        /// 获取奖励
        /// </summary>
        private void GetReward()
        {
            // If several entries share the chapter, the last one wins. If none match, both rewards
            // stay 0 and the texts keep their prefab values.
            for (int i = 0; i < chapterDataList.Count; i++)
            {
                if (ChestRewardContext.Instance.chapter== chapterDataList[i].chapter)
                {
                    goldRewardText.text = chapterDataList[i].goldReward + string.Empty;
                    diamondRewardText.text = chapterDataList[i].diamondReward + string.Empty;
                    goldReward=chapterDataList[i].goldReward;
                    diamondReward=chapterDataList[i].diamondReward;
                }
            }
        }
      
        /// <summary>
        /// 检查是否允许领取
        /// </summary>
        private void IsAllowReceived()
        {
            // Only Unreceived enables the button and attaches the claim handler. Preview and
            // Received disable it and swap in mySprites[0]. Preview and Unreceived share label 35;
            // Received uses 36.
            switch (ChestRewardContext.Instance.chestState)
            {
                case ChestState.Preview:
                    receivedBtn.enabled = false;
                    receivedBtn.image.sprite = WarriorGameData.Instance.UISpriteArray.mySprites[0];
                    receivedText.Reset(35);
                    break;
                case ChestState.Unreceived:
                    receivedBtn.enabled = true;
                    // Listeners are cleared before adding, so the claim handler is attached only
                    // once.
                    receivedBtn.onClick.RemoveAllListeners();
                    receivedBtn.onClick.AddListener(OnReceivedBtnClick);
                    receivedText.Reset(35); break;
                case ChestState.Received:
                    receivedBtn.enabled = false;
                    receivedBtn.image.sprite = WarriorGameData.Instance.UISpriteArray.mySprites[0];
                    receivedText.Reset(36);break;
            }

        }

        #endregion

        #endregion
    }
}

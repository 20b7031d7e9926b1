/*
 * Sets up one combat slot button, either a character slot or a magic slot, by comparing its id
 * with the current slot id saved in PlayerPrefs. The slot at that id is the only one left enabled,
 * and it shows the new-slot background with the lock. Lower ids are plain and disabled. Higher ids
 * are masked, locked and disabled. Clicking pushes a BuySlotContext built from the unlock entry at
 * the same index. Initialize does all the work and can be called again to redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using UnityEngine.UI;
 
using ZendaRa.StrategyGameKit;
public class FightCharacterSelectSlot : MonoBehaviour
{
    private Button actionButton;
 
    private Image maskObj;

    private GameObject lockObj;
    #region 类内变量
    /// <summary>
    /// Reread from PlayerPrefs on each Initialize. GetInt returns 0 when the key is unset, so slot
    /// 0 is then the enabled one.
    /// </summary>
    private int currentCombatCharacterSlotId;
    private int currentCombatMagicSlotId;
    /// <summary>
    /// 战斗槽解锁数据
    /// </summary>
    private List<EmbattleUnlockSlotData> embattleUnlockSlotDataList;
    /// <summary>
    /// 魔法格解锁数据集合
    /// </summary>
    private List<EmbattleUnlockMagicSlotData> embattleUnlockMagicSlotDataList;
    #endregion
    #region 公共方法
    public void Initialize(FightCombatSlotType fightCombatSlotType,int id)
    {
        this.actionButton = this.GetComponent<Button>();
        maskObj = transform.Find("mask").GetComponent<Image>();
        lockObj = transform.Find("lock").gameObject;

        // The click handler indexes these lists by slot id, so id must lie within their range.
        embattleUnlockSlotDataList = StrategyGameData.Instance.embattleUnlockConfig.EmbattleUnlockDataList;

        embattleUnlockMagicSlotDataList = StrategyGameData.Instance.embattleUnlockConfig.EmbattleUnlockMagicDataList;
        // This array is indexed by PictureSprite values cast to int, so its order must follow the
        // enum.
        Sprite[] Sprites = WarriorGameData.Instance.UISpriteArray.mySprites;

     
            if (fightCombatSlotType == FightCombatSlotType.Character)
            {
                currentCombatCharacterSlotId = PlayerPrefs.GetInt("CurrentCombatCharacterSlotId");
                // For example, with a saved id of 2, slot 2 is enabled, slots 0 and 1 are plain
                // and disabled, and slots 3 and up are masked, locked and disabled.
                if (id == currentCombatCharacterSlotId)
                {
                    actionButton.enabled = true;
                    maskObj.gameObject.SetActive(false);
                    // The enabled slot still shows the lock icon, but no mask.
                    lockObj.SetActive(true);
                    actionButton.image.sprite = Sprites[(int)StrategyGameData.PictureSprite.NewPlayerBg];
                    maskObj.sprite = Sprites[(int)StrategyGameData.PictureSprite.NewPlayerBg];
                    // Resizes the button image to the new sprite's native pixel size.
                    actionButton.image.SetNativeSize();
                }
                else if (id < currentCombatCharacterSlotId)
                {
                    actionButton.enabled = false;
                    maskObj.gameObject.SetActive(false);
                    lockObj.SetActive(false);
                    actionButton.image.sprite = Sprites[(int)StrategyGameData.PictureSprite.PlayerBg];
                    maskObj.sprite = Sprites[(int)StrategyGameData.PictureSprite.PlayerBg];
                    actionButton.image.SetNativeSize();
                }
                else if (id > currentCombatCharacterSlotId)
                {
                    actionButton.enabled = false;
                    maskObj.gameObject.SetActive(true);
                    lockObj.SetActive(true);
                    actionButton.image.sprite = Sprites[(int)StrategyGameData.PictureSprite.NewPlayerBg];
                    maskObj.sprite = Sprites[(int)StrategyGameData.PictureSprite.NewPlayerBg];
                    actionButton.image.SetNativeSize();

                }
            }
            else
            {
                // Magic slots use their own key, so the character and magic progress are tracked
                // independently.
                currentCombatMagicSlotId = PlayerPrefs.GetInt("CurrentCombatMagicSlotId");
                if (id == currentCombatMagicSlotId)
                {
                    actionButton.enabled = true;
                    maskObj.gameObject.SetActive(false);
                    lockObj.SetActive(true);
                    actionButton.image.sprite = Sprites[(int)StrategyGameData.PictureSprite.NewSkillBg];
                    maskObj.sprite = Sprites[(int)StrategyGameData.PictureSprite.NewSkillBg];
                    actionButton.image.SetNativeSize();
                }
                else if (id < currentCombatMagicSlotId)
                {
                    actionButton.enabled = false;
                    maskObj.gameObject.SetActive(false);
                    lockObj.SetActive(false);
                    actionButton.image.sprite = Sprites[(int)StrategyGameData.PictureSprite.SkillBg];
                    maskObj.sprite = Sprites[(int)StrategyGameData.PictureSprite.SkillBg];
                    actionButton.image.SetNativeSize();
                }
                else if (id > currentCombatMagicSlotId)
                {
                    actionButton.enabled = false;
                    maskObj.gameObject.SetActive(true);
                    lockObj.SetActive(true);
                    actionButton.image.sprite = Sprites[(int)StrategyGameData.PictureSprite.NewSkillBg];
                    maskObj.sprite = Sprites[(int)StrategyGameData.PictureSprite.NewSkillBg];
                    actionButton.image.SetNativeSize();

                }
            }
  

        // Clearing listeners first keeps repeated Initialize calls from stacking click handlers.
        actionButton.onClick.RemoveAllListeners();
        // The lambda captures fightCombatSlotType and id. A disabled Button does not invoke
        // onClick, so only the current slot reaches it.
        actionButton.onClick.AddListener(() =>
        {
            if (fightCombatSlotType == FightCombatSlotType.Character)
            {
                // The pushed context gets the unlock entry's own id field, not the slot index
                // itself.
                Singleton<ContextManager>.Instance.Push(new BuySlotContext(fightCombatSlotType, embattleUnlockSlotDataList[id].id));
            }
            else
            {
                Singleton<ContextManager>.Instance.Push(new BuySlotContext(fightCombatSlotType, embattleUnlockMagicSlotDataList[id].id));
            }
        });
    }
    #endregion
}

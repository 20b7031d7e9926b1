/*
 * Represents one skill slot in the fight view. Init reads the skill id from FightView's
 * combatSkillList at the given index, caches its attack data and picks an icon. The getters look
 * up preview geometry and attack types by that id. Each frame the slot is drawn normal or darkened
 * by SceneController.isSkillRelease, and a press records that same flag in currentEnergyEnough and
 * plays a matching sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ZendaRa.StrategyGameKit;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace ZendaRa
{
    public class CombatSkillItem : MonoBehaviour, IPointerDownHandler
    {
        Text mpConsumeText;
        Button combatPlayerBtn;
        private Image playerIcon;
        int index;
        AttackData attackData;
        Color originalMpConsumeColor;

        List<string> fightCandidateList;
        List<AttackData> attackDataList;
        /// <summary>
        /// Roughly 20% gray, used to darken the button, icon and cost text while skills can't be
        /// released.
        /// </summary>
        private Color combatPlayerBtnChangeColor = new Color(0.19607843f, 0.19607843f, 0.19607843f);
        private Color combatPlayerBtnOriginalColor = new Color(1f, 1f, 1f);

        public bool currentEnergyEnough = false;
        /// <summary>
        /// Has to run before the first Update, which uses the widgets found here.
        /// </summary>
        public void Init(int index)
        {
            mpConsumeText = transform.Find("Image/Text").GetComponent<Text>();
            combatPlayerBtn = transform.Find("button_player").GetComponent<Button>();
            playerIcon = transform.Find("icon").GetComponent<Image>();
            originalMpConsumeColor = mpConsumeText.color;

            attackDataList = StrategyGameData.Instance.attackDataConfig.attackDataList;
            fightCandidateList = FightView.Instance.combatSkillList;
            attackData = StrategyGameData.Instance.attackDataConfig.attackDataDictionary[fightCandidateList[index]];
            // The loop has no break, so the last entry with a matching id decides the icon. The
            // sprite index is that entry's position minus 5, e.g. position 7 uses skillIcons[2].
            for (int i = 0; i < attackDataList.Count; i++)
            {
                if (attackDataList[i].id == fightCandidateList[index])
                {
                    //技能Icon精灵
                    playerIcon.sprite = WarriorGameData.Instance.UISpriteArray.skillIcons[i - 5];
                }
            }
        }

        public string GetSkillId()
        {
            return attackData.id;
        }

        public AttackType GetSkillAttackType()
        {
            // These getters look up the dictionary by id again instead of using the cached
            // attackData.
            return StrategyGameData.Instance.attackDataConfig.attackDataDictionary[attackData.id].attackType;
        }

        public AttackTeamType GetSkillAttackTeamType()
        {
            // The first '|'-separated entry of segments is the damage box key, e.g. segments "a|b"
            // uses box "a".
            return StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary[StrategyGameData.Instance.attackDataConfig.attackDataDictionary[attackData.id].segments.Split('|')[0]].attackTeamType;

        }

        public Vector2 GetSkillOffset()
        {
            return StrategyGameData.Instance.attackDataConfig.attackDataDictionary[attackData.id].previewOffset;
        }

        public Vector2 GetSkillColliderOffset()
        {
            return StrategyGameData.Instance.attackDataConfig.attackDataDictionary[attackData.id].previewColliderOffset;
        }

        public Vector2 GetSkillColliderSize()
        {
            return StrategyGameData.Instance.attackDataConfig.attackDataDictionary[attackData.id].previewColliderSize;
        }

        public float GetSkillColliderAngle()
        {
            return StrategyGameData.Instance.attackDataConfig.attackDataDictionary[attackData.id].previewColliderAngle;
        }

        private void Update()
        {
            // Colors are rewritten every frame, so they follow isSkillRelease without any event.
            if (SceneController.Instance.isSkillRelease)
            {
                combatPlayerBtn.image.color = combatPlayerBtnOriginalColor;
                playerIcon.color = combatPlayerBtnOriginalColor;
                mpConsumeText.color = originalMpConsumeColor;
            }
            else
            {
                combatPlayerBtn.image.color = combatPlayerBtnChangeColor;
                playerIcon.color = combatPlayerBtnChangeColor;
                mpConsumeText.color = Color.red;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (SceneController.Instance.isSkillRelease)
            {
                AudioManager.Instance.PlayTone("dianji");
                // currentEnergyEnough only mirrors isSkillRelease at the moment of the press;
                // nothing here resets it afterwards.
                currentEnergyEnough = true;
            }
            else
            {
                currentEnergyEnough = false;
                AudioManager.Instance.PlayTone("bunengdian");
            }
        }
    }

}

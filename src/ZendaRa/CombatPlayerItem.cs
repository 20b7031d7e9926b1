/*
 * Drives one skill button in combat from the main player's attack cooldown. Init resolves the
 * child widgets, the attack at the given index and its maximum cooldown. Update then polls that
 * attack's CurrentCD every frame, so Init has to run before the first Update. The static Instance
 * points at the most recently enabled item and is set to null when any item is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ZendaRa.StrategyGameKit;
using System.Collections.Generic;

namespace ZendaRa
{
    public class CombatPlayerItem : MonoBehaviour
    {
        public static CombatPlayerItem Instance;
        Button combatSkillBtn;
        private Image playerIcon;
        int index;
        List<string> fightCandidateList;

        bool isSkillCooling = false;
        Image iconMask;
        float skillCoolTime;
        float totalSkillCoolTime;
        Text SkillCoolTimeText;
        ParticleSystem ps;
        List<Attack> AttackList;

        void OnEnable()
        {
            Instance = this;
        }
        void OnDisable()
        {
            Instance = null;
        }
        void Update()
        {
            skillCoolTime = AttackList[index].CurrentCD;
            // Below 0.01 s the skill counts as ready. Otherwise the mask shows the remaining
            // fraction, e.g. 3.7 of 10 s gives a fill of 0.37 and the text "3".
            if (skillCoolTime <= 0.01f)
            {
                iconMask.fillAmount = 0;
                combatSkillBtn.enabled = true;
                SkillCoolTimeText.text = string.Empty;
            }
            else
            {
                combatSkillBtn.enabled = false;
                iconMask.fillAmount = skillCoolTime / totalSkillCoolTime;
                SkillCoolTimeText.text = (int)skillCoolTime + string.Empty;
                // A fill this small while still cooling resets the mask to full and plays the
                // cooldown particle.
                if (iconMask.fillAmount <= 0.01f)
                {
                    iconMask.fillAmount = 1f;
                    ps.Play();
                }
            }
        }

        public void Init(int index, System.Action<int> callback)
        {

            this.index = index;
            SkillCoolTimeText = transform.Find("Text").GetComponent<Text>();
            playerIcon = GetComponent<Image>();
            iconMask = transform.Find("mask").GetComponent<Image>();
            ps = transform.Find("jineng_CD").GetComponent<ParticleSystem>();
            combatSkillBtn = GetComponent<Button>();
            AttackList = FightSceneManager.Instance.MainPlayer.GetComponent<Attacks_Player>().AttackList;
            fightCandidateList = StrategyGameData.Instance.fightCandidateConfig.FightMagiCandidateList;
            // The same index selects the attack in the player's AttackList and the candidate id
            // used for CDMax and the icon, so the two lists are read in parallel.
            totalSkillCoolTime = StrategyGameData.Instance.attackDataConfig.attackDataDictionary[fightCandidateList[index]].CDMax;
            SkillCoolTimeText.text = string.Empty;
            playerIcon.sprite = WarriorGameData.Instance.UISpriteArray.skillIconsDictionary[fightCandidateList[index]];
            isSkillCooling = true;
            combatSkillBtn.onClick.AddListener(() =>
            {
                iconMask.fillAmount = 1f;
                callback.Invoke(index);
            });

        }
    }
}

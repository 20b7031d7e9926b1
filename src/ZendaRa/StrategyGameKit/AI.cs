/*
 * Default AI that never changes anything by itself: Sense and UpdateTimer always allow a decision,
 * and Decide returns the character's current state. The GAME_WIN and GAME_FAIL events set GameOver
 * while the component is enabled. Init also reads GameOver from the fight scene, so an AI
 * initialised after the fight has ended starts already stopped. Damaged and Killed record the part
 * that was hit, Killed also drops the target, and Reset restores Body and null.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 简单AI基类。角色每帧：Sense() 且 UpdateTimer() 为真时，State = Decide()。
    /// 战斗结束（GAME_WIN / GAME_FAIL）后 GameOver 为真，子类据此停手。
    /// </summary>
    public class AI : MonoBehaviour
    {
        /// <summary>
        /// Set only by Init, and the base Decide reads it, so Init must run before the first
        /// decision.
        /// </summary>
        protected Character character;

        /// <summary>
        /// 战斗是否已结束
        /// </summary>
        protected bool GameOver;

        /// <summary>
        /// 最近一次被击中的部位
        /// </summary>
        public virtual CharacterPart DamagePart { get; set; }

        public virtual Character CurrentTarget { get; set; }

        void OnEnable()
        {
            Singleton<XJEventManager>.Instance.AddListener("GAME_WIN", OnGameOver);
            Singleton<XJEventManager>.Instance.AddListener("GAME_FAIL", OnGameOver);
        }

        void OnDisable()
        {
            Singleton<XJEventManager>.Instance.RemoveListener("GAME_WIN", OnGameOver);
            Singleton<XJEventManager>.Instance.RemoveListener("GAME_FAIL", OnGameOver);
        }

        private void OnGameOver(object sender, EventArgs e)
        {
            // Nothing here clears this flag except Init.
            GameOver = true;
        }

        public virtual void Reset()
        {
            CurrentTarget = null;
            DamagePart = CharacterPart.Body;
        }

        public virtual void Init(Character character)
        {
            this.character = character;
            // Without a fight scene, the flag starts false.
            GameOver = FightSceneManager.Instance != null && FightSceneManager.Instance.GameEnd;
        }

        /// <summary>
        /// AI是否继续工作，false 则本帧不做决策
        /// </summary>
        public virtual bool Sense()
        {
            return true;
        }

        /// <summary>
        /// 决策间隔，基类每帧都决策
        /// </summary>
        public virtual bool UpdateTimer()
        {
            return true;
        }

        /// <summary>
        /// 做出决策，返回角色要进入的状态
        /// </summary>
        public virtual CharacterState Decide()
        {
            // Returning the current state means the base class never triggers a state change.
            return character.State;
        }

        /// <summary>
        /// 受到伤害时由受伤区域调用
        /// </summary>
        public virtual void Damaged(DamageInfo info)
        {
            DamagePart = info.CharacterPart;
        }

        /// <summary>
        /// 被击杀时由受伤区域调用
        /// </summary>
        public virtual void Killed(DamageInfo info)
        {
            DamagePart = info.CharacterPart;
            CurrentTarget = null;
        }
    }
}

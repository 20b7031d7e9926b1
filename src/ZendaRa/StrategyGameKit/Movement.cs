using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 移动器基类：角色的每种状态由一个移动器驱动。
    /// Character 每帧把 State 对应的移动器切为当前移动器（先 LosingControl 再 GainingControl），然后调用 DoMove。
    /// </summary>
    public class Movement : MonoBehaviour
    {
        protected Character character;

        /// <summary>
        /// 该移动器对应的状态（子类可在 base.Init 之前自行设定）
        /// </summary>
        protected CharacterState characterState;

        public CharacterState CharacterState
        {
            get { return characterState; }
        }

        public virtual AnimationState AnimationState
        {
            get { return AnimationState.IDLE0; }
        }

        public virtual void Reset()
        {
        }

        public virtual Movement Init(Character character)
        {
            this.character = character;
            return this;
        }

        /// <summary>
        /// 获得控制权
        /// </summary>
        public virtual void GainingControl()
        {
        }

        /// <summary>
        /// 失去控制权
        /// </summary>
        public virtual bool LosingControl()
        {
            return false;
        }

        public virtual bool DoMove()
        {
            return true;
        }

        /// <summary>
        /// 返回 true 时，即使 State 指向别的移动器，也保持控制权
        /// </summary>
        public virtual bool ForceMaintainControl()
        {
            return false;
        }
    }
}

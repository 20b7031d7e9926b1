/*
 * Base movement for attacks. While WantsAttack returns true, ForceMaintainControl also returns
 * true, so Character hands control to it, calls Attack, and keeps it in control except for the
 * states BreaksControl allows. Subclasses supply the behaviour through Attack, WantsAttack,
 * FinishAttack and DoAttack. The base versions do nothing, and the base WantsAttack never requests
 * an attack.
 */
namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 攻击移动器基类：有攻击请求（WantsAttack）时 Character 把控制权交给它并调用 Attack，
    /// 攻击结束（FinishAttack）后交还
    /// </summary>
    public class Attacks : Movement
    {
        /// <summary>
        /// 当前攻击在攻击列表中的序号
        /// </summary>
        protected int currentAttack;

        public override AnimationState AnimationState
        {
            get { return AnimationState.ATTACK0; }
        }

        public override void Reset()
        {
            base.Reset();
            // The attack index goes back to the first entry on every Reset, which runs before Init
            // when a character is spawned.
            currentAttack = 0;
        }

        public override Movement Init(Character character)
        {
            // The ATTACK tag is assigned before base.Init runs, and it is the tag Character
            // searches for when it maps a state to a movement.
            characterState = CharacterState.ATTACK;
            return base.Init(character);
        }

        /// <summary>
        /// 请求攻击期间保持控制
        /// </summary>
        public override bool ForceMaintainControl()
        {
            return WantsAttack();
        }

        /// <summary>
        /// 开始攻击（获得控制权之后调用）
        /// </summary>
        public virtual void Attack()
        {
        }

        /// <summary>
        /// 是否请求攻击
        /// </summary>
        public virtual bool WantsAttack()
        {
            return false;
        }

        /// <summary>
        /// 攻击结束
        /// </summary>
        public virtual void FinishAttack()
        {
        }

        protected virtual void DoAttack(AttackData attackData)
        {
        }
    }
}

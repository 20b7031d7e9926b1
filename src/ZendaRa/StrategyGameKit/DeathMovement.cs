/*
 * Movement for the DEAD state that reports the DIE animation; Init sets the state before the base
 * stores the character.
 */
namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 死亡移动器基类
    /// </summary>
    public class DeathMovement : Movement
    {
        public override AnimationState AnimationState
        {
            get { return AnimationState.DIE; }
        }

        public override Movement Init(Character character)
        {
            characterState = CharacterState.DEAD;
            return base.Init(character);
        }

        /// <summary>
        /// 死亡之后不再交出控制权
        /// </summary>
        public override bool ForceMaintainControl()
        {
            // Holds control only while the character's extension reports IsDead; a State that
            // points elsewhere cannot take over until then.
            return character.Extension.IsDead;
        }
    }
}

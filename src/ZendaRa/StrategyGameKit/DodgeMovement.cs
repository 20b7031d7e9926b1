/*
 * Movement for the DODGE state that reports the BACK animation; Init sets the state before the
 * base Init stores the character.
 */
namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 闪避移动器基类
    /// </summary>
    public class DodgeMovement : Movement
    {
        public override AnimationState AnimationState
        {
            get { return AnimationState.BACK; }
        }

        public override Movement Init(Character character)
        {
            characterState = CharacterState.DODGE;
            return base.Init(character);
        }
    }
}

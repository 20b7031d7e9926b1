/*
 * Movement for the GROUND state that reports the MOBILE0 animation; Init sets the state before
 * handing the character to the base Init.
 */
namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 地面移动移动器基类
    /// </summary>
    public class GroundMovement : Movement
    {
        public override AnimationState AnimationState
        {
            get { return AnimationState.MOBILE0; }
        }

        public override Movement Init(Character character)
        {
            characterState = CharacterState.GROUND;
            return base.Init(character);
        }
    }
}

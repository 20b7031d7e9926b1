/*
 * Movement for the STAND_UP state: Init tags it with that state so that Character picks it for
 * STAND_UP, and it requests the IDLE1 animation.
 */
namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 起身移动器基类
    /// </summary>
    public class StandUpMovement : Movement
    {
        public override AnimationState AnimationState
        {
            get { return AnimationState.IDLE1; }
        }

        public override Movement Init(Character character)
        {
            characterState = CharacterState.STAND_UP;
            return base.Init(character);
        }
    }
}

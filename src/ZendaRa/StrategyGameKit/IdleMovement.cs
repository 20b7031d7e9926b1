/*
 * Movement for the IDLE_FIGHT state that reports the IDLE0 animation; Init sets the state, then
 * the base Init stores the character and returns this.
 */
namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 战斗待机移动器基类
    /// </summary>
    public class IdleMovement : Movement
    {
        public override AnimationState AnimationState
        {
            get { return AnimationState.IDLE0; }
        }

        public override Movement Init(Character character)
        {
            characterState = CharacterState.IDLE_FIGHT;
            return base.Init(character);
        }
    }
}

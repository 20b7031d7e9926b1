/*
 * Movement for the ROLLING state: Init tags it with that state so that Character picks it for
 * ROLLING, and it requests the ROLLING animation.
 */
namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 翻滚移动器基类
    /// </summary>
    public class RollingMovement : Movement
    {
        public override AnimationState AnimationState
        {
            get { return AnimationState.ROLLING; }
        }

        public override Movement Init(Character character)
        {
            characterState = CharacterState.ROLLING;
            return base.Init(character);
        }
    }
}

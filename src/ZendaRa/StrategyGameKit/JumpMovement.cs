/*
 * Movement for the JUMP state that reports the JUMP0 animation; Init sets the state before the
 * base Init. It adds groundY, the landing height, and an IsJumping flag that only this class and
 * its subclasses can set.
 */
namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 主动跳跃移动器基类
    /// </summary>
    public class JumpMovement : Movement
    {
        /// <summary>
        /// 起跳时的地面高度，落到此高度即落地
        /// </summary>
        public float groundY;

        /// <summary>
        /// 是否在跳跃中
        /// </summary>
        public bool IsJumping { get; protected set; }

        public override AnimationState AnimationState
        {
            get { return AnimationState.JUMP0; }
        }

        public override Movement Init(Character character)
        {
            characterState = CharacterState.JUMP;
            return base.Init(character);
        }
    }
}

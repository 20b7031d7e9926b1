/*
 * Base movement for being knocked into the air. It reports FLY0 as its animation and tags itself
 * BEAT_UP. CharacterHurtBox writes BlastVelocityRemain before it requests BEAT_UP.
 */
namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 击飞移动器基类
    /// </summary>
    public class BlastUpMovement : Movement
    {
        /// <summary>
        /// 击飞过程中保持控制，落地动画（FLY3）播完后清除
        /// </summary>
        public bool forceControl;

        /// <summary>
        /// 剩余的上升速度（每帧位移），受伤区域在切换到 BEAT_UP 之前写入
        /// </summary>
        public float BlastVelocityRemain;

        public override AnimationState AnimationState
        {
            get { return AnimationState.FLY0; }
        }

        public override void Reset()
        {
            base.Reset();
            // Reset clears forceControl but leaves BlastVelocityRemain as it was.
            forceControl = false;
        }

        public override Movement Init(Character character)
        {
            characterState = CharacterState.BEAT_UP;
            return base.Init(character);
        }
    }
}

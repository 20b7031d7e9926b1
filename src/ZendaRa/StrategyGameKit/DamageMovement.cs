/*
 * Movement for the DAMAGE state that reports the HIT animation; Init sets the state, clears the
 * DamageInfo of the previous hit, and then lets the base store the character.
 */
namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 受击移动器基类
    /// </summary>
    public class DamageMovement : Movement
    {
        /// <summary>
        /// 本次受击的信息（受伤区域在切换到 DAMAGE 之前写入）
        /// </summary>
        public DamageInfo DamageInfo { get; set; }

        public override AnimationState AnimationState
        {
            get { return AnimationState.HIT; }
        }

        public override Movement Init(Character character)
        {
            characterState = CharacterState.DAMAGE;
            DamageInfo = null;
            return base.Init(character);
        }
    }
}

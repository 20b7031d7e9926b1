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
    }
}

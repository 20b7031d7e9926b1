namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// The type of attack.
    /// </summary>
    public enum AttackType
    {
        NormalAttack,
        Skill,
        PassiveAttack,
        GroundSlideable,//地面滑行
        GroundNoSlideable,//地面不滑行
        GroundAndSkyNoSlideable//地面与空中不滑行
    }
}

/// <summary>
/// 首次攻击奖励BUFF：带着它的角色下一次打中目标时伤害乘以value，用掉即移除（由CharacterHurtBox结算）
/// </summary>
public class Buff_FirstAttackAward : Buff
{
}

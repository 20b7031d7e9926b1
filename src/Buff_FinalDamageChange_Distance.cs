/// <summary>
/// 距离内伤害变化BUFF：持续期间，带着它的角色造成的伤害乘以value（由CharacterHurtBox结算；数据里没有距离字段）
/// </summary>
public class Buff_FinalDamageChange_Distance : Buff
{
}

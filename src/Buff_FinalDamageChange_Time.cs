/// <summary>
/// 时间内伤害变化BUFF：持续期间（duration），带着它的角色造成的伤害乘以value（由CharacterHurtBox结算）
/// </summary>
public class Buff_FinalDamageChange_Time : Buff
{
}

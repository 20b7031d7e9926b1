/// <summary>
/// 伤害变化BUFF：持续期间，带着它的角色造成的伤害乘以value（由CharacterHurtBox结算）
/// </summary>
public class Buff_FinalDamageChange : Buff
{
}

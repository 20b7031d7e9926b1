/// <summary>
/// Mx107 的AI：行为与 Mx100 相同（地面行走、预警、按距离攻击）
/// </summary>
public class AI_Mx107 : AI_Mx100
{
}

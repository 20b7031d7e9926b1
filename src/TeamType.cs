/// <summary>
/// 阵营：我方或敌方
/// </summary>
public enum TeamType
{
    Player,
    Opponent
}

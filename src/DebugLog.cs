using UnityEngine;
using ZendaRa.StrategyGameKit;

/// <summary>
/// AI 调试信息（挂在 NPC 的子物体上，调试面板开关其 GameObject）
/// </summary>
public class DebugLog : MonoBehaviour
{
    public int warningNum;
    public int attack1Num;
    public int attack2Num;
    public int SkillIndex;
    public Character MinDistanceCharacter1;
    public Character MinDistanceCharacter2;
}

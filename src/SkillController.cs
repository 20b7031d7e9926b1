/*
 * Holds the attack team type of a skill collider, which SceneController assigns at runtime through
 * Init.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class SkillController : MonoBehaviour
{
    [HideInInspector]
    public AttackTeamType attackTeamType;

    public void Init(AttackTeamType attackTeamType)
    {
        this.attackTeamType = attackTeamType;
    }
}

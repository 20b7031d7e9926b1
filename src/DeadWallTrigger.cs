/*
 * Init stores the character. Trigger requests DEAD at the moment it is called, unless the
 * character is missing, already dead, a base or the leader.
 */
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 死亡墙：角色被挤到场地左右边界时判定死亡（基地与主角不受影响）
/// </summary>
public class DeadWallTrigger : MonoBehaviour
{
    private Character character;

    public void Init(Character character)
    {
        this.character = character;
    }

    public void Trigger(Direction side)
    {
        if (character == null || character.Extension.IsDead || character.Extension.IsBase || character.Extension.IsLeaderPlayer)
        {
            return;
        }

        character.State = CharacterState.DEAD;
    }
}

/*
 * Init stores the character. Each Update compares this component's own x position with
 * MoveRange_X_Max of PointConfig[1] and requests DEAD once it is reached. A missing, dead, base or
 * leader character is skipped.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 无尽模式的死亡线：我方士兵走到无尽场地的右边界即判定死亡（主角与基地除外）
/// </summary>
public class DeadLine : MonoBehaviour
{
    private Character character;

    public void Init(Character character)
    {
        this.character = character;
    }

    private void Update()
    {
        if (character == null || character.Extension.IsDead || character.Extension.IsBase || character.Extension.IsLeaderPlayer)
        {
            return;
        }

        if (transform.position.x >= FightSceneManager.Instance.PointConfig[1].MoveRange_X_Max)
        {
            character.State = CharacterState.DEAD;
        }
    }
}

/*
 * SetTeamType looks only at direct children. Children named after a TeamType member are shown when
 * the name equals teamType.ToString() and hidden otherwise. Other children are left as they are,
 * and names are matched case-sensitively.
 */
using UnityEngine;

/// <summary>
/// 死亡特效按阵营选择：特效下以阵营命名的子物体（Player/Opponent）只显示死者阵营的那个
/// </summary>
public class DeathPartcileSelector : MonoBehaviour
{
    public void SetTeamType(TeamType teamType)
    {
        foreach (Transform child in transform)
        {
            if (System.Enum.IsDefined(typeof(TeamType), child.name))
            {
                child.gameObject.SetActive(child.name == teamType.ToString());
            }
        }
    }
}

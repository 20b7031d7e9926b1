using UnityEngine;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 无尽模式的掉落管理（FightSceneManager 在无尽模式下添加）。
/// 掉落包的内容、掉落物飞向界面与累计由无尽模式补全；在此之前敌人不掉落。
/// </summary>
public class DropPackManager : MonoBehaviour
{
    public static DropPackManager Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// 敌人出场时决定它的掉落，null 为不掉落
    /// </summary>
    public DropItem GetDropPack(Character character)
    {
        return null;
    }

    /// <summary>
    /// 敌人死亡时掉落
    /// </summary>
    public void Drop(Character character, DropItem dropItem, Vector3 position)
    {
    }
}

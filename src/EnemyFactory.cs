using UnityEngine;

/// <summary>
/// 无尽模式的刷怪器（FightSceneManager 在无尽模式下添加），由无尽模式补全
/// </summary>
public class EnemyFactory : MonoBehaviour
{
}

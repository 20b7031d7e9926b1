using UnityEngine;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 无尽模式的刷怪器（FightSceneManager 在无尽模式下添加，随后 CharacterLoader 按当前关卡出兵）：
/// 随机选一个无尽关卡（Id 以 9 开头），敌人按它的循环波次一直出现，直到战斗结束
/// </summary>
public class EnemyFactory : MonoBehaviour
{
    void Awake()
    {
        StrategyGameData.Instance.currentStageId = StrategyGameData.Instance.stageDataConfig.RandomAEndlessStage();
    }
}

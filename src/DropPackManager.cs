/*
 * The component acts as a per-scene singleton. Awake publishes Instance and caches the drop
 * package table, Start finds the gold and diamond counters under FightView, and OnDestroy clears
 * Instance only if it still points here. GetDropPack picks a DropItem or null for a character, and
 * Drop is later given that item and a world position. A blood pack jumps to the main player and
 * heals on arrival. Gold or diamonds spawn DROP_ITEM_COUNT pooled GoldItems with only the first
 * one flagged.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 无尽模式的掉落管理（FightSceneManager 在无尽模式下添加）：敌人出场时按它的掉落包决定掉落，
/// 死亡时掉出金币、钻石（飞向战斗界面的计数，计入玩家）或血包（主角回血），并累计本局所得
/// </summary>
public class DropPackManager : MonoBehaviour
{
    public static DropPackManager Instance;

    private const string GOLD_ITEM_PATH = "Prefab/Gadget/GoldItem";
    private const string DIAMOND_ITEM_PATH = "Prefab/Gadget/DiamondItem";
    private const string HEART_ITEM_PATH = "Prefab/Gadget/HeartItem";

    /// <summary>
    /// 每次掉落飞出的金币（钻石）个数，只有第一个计入
    /// </summary>
    private const int DROP_ITEM_COUNT = 3;

    /// <summary>
    /// 金币钻石飞向的界面位置
    /// </summary>
    public Transform UI_gold;
    public Transform UI_diamond;

    /// <summary>
    /// 本局获得的金币与钻石
    /// </summary>
    public int TotalGold { get; set; }
    public int TotalDiamond { get; set; }

    private Dictionary<string, DropPackageData> dropPackageDataDictionary;

    void Awake()
    {
        Instance = this;
        // The table is read in Awake, so StrategyGameData must be loaded before this component is
        // added.
        dropPackageDataDictionary = StrategyGameData.Instance.dropPackageConfig.dropPackageDataDictionary;
    }

    void Start()
    {
        // These are looked up in Start, so FightView.Instance must exist by the time this
        // component first runs.
        UI_gold = FightView.Instance.transform.Find("currency/gold");
        UI_diamond = FightView.Instance.transform.Find("currency/diamond");
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public int GetTotalGold()
    {
        return TotalGold;
    }

    public int GetTotalDiamond()
    {
        return TotalDiamond;
    }

    /// <summary>
    /// 敌人出场时决定它的掉落（按 dropChance 掉落包里随机一项），null 为不掉落
    /// </summary>
    public DropItem GetDropPack(Character character)
    {
        NPCData npcData = character.Extension.NPCData;
        // "-1" means no package. Otherwise a roll in 0..1 drops only when it is below dropChance,
        // so a dropChance of 0.3 drops on about 30% of rolls and 0 never drops.
        if (npcData.dropPackageId == "-1" || Random.Range(0f, 1f) >= npcData.dropChance)
        {
            return null;
        }
        List<DropItem> dropItemList = dropPackageDataDictionary[npcData.dropPackageId].dropItemList;
        // The int overload of Random.Range excludes its upper bound, so every index from 0 to
        // Count-1 is equally likely.
        return dropItemList[Random.Range(0, dropItemList.Count)];
    }

    /// <summary>
    /// 敌人死亡时掉落
    /// </summary>
    public void Drop(Character character, DropItem dropItem, Vector3 position)
    {
        if (dropItem.cashType == GameCashType.BLOOD_PACK)
        {
            //血包跳向主角，到达时回血
            Character player = FightSceneManager.Instance.MainPlayer;
            GameObject heart = ResourceManager.Instance.GetObjectFromPool(HEART_ITEM_PATH);
            heart.transform.position = position;
            // DOJump aims at the player's position when the jump starts, with height 0.3, one jump
            // and 0.5 seconds. The heal waits for OnComplete, is skipped if the player died
            // meanwhile, and the heart goes back to the pool either way.
            heart.transform.DOJump(player.transform.position, 0.3f, 1, 0.5f).OnComplete(() =>
            {
                if (!player.Extension.IsDead)
                {
                    // currency is the heal amount, capped at MaxBlood; for example, 80 of 100
                    // blood plus 30 gives 100.
                    player.Extension.SetBlood(Mathf.Min(player.Extension.MaxBlood, player.Extension.Blood + dropItem.currency), true);
                }
                ResourceManager.Instance.ReturnObjectToPool(heart);
            });
            return;
        }

        // Every cash type other than DIAMOND uses the gold prefab.
        string path = dropItem.cashType == GameCashType.DIAMOND ? DIAMOND_ITEM_PATH : GOLD_ITEM_PATH;
        for (int i = 0; i < DROP_ITEM_COUNT; i++)
        {
            GoldItem goldItem = ResourceManager.Instance.GetObjectFromPool(path).GetComponent<GoldItem>();
            // Each item lands up to 0.8 to the left or right of the death point at the same
            // height.
            Vector3 endPosition = position + new Vector3(Random.Range(-0.8f, 0.8f), 0f, 0f);
            // The third argument grows by 0.1 per item (0.8, 0.9, 1.0), and the last argument is
            // true only for the first item.
            goldItem.Init(position, endPosition, 0.8f + i * 0.1f, dropItem.cashType, character.CharacterData.selfType, dropItem, i == 0);
        }
    }
}

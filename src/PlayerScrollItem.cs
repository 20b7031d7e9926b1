/*
 * Fills one scroll cell for a list index. It places the cell along x, instantiates that
 * character's prefab under the Skeleton child, and removes the model's scripts except
 * SkeletonAnimation. It starts the idle loop only for unlocked characters. It then passes both the
 * scroll index and the character's position in the unfiltered config list to CharacterSelectItem.
 */
using Spine.Unity;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// 角色列表的一格：按索引放上列表中的角色模型（只留骨骼动画）并初始化它的 CharacterSelectItem
/// </summary>
[RequireComponent(typeof(CharacterSelectItem))]
public class PlayerScrollItem : LoopScrollRectItem
{
    //格子间距
    public float width = 2.5f;

    public override void InitSinceShow(int index)
    {
        base.InitSinceShow(index);
        CharacterData characterData = GetComponentInParent<PlayerScroll>().characterDataList[index];
        name = characterData.Id;
        // Example: index 3 with width 2.5 puts the cell at x = 7.5.
        transform.localPosition = new Vector3(index * width, 0, 0);

        GameObject model = Instantiate(Resources.Load<GameObject>("Prefab/Character/Mx-" + characterData.Id), transform.Find("Skeleton"), false);
        // GetComponentsInChildren includes the model root itself, so the root's scripts are
        // removed as well.
        foreach (MonoBehaviour behaviour in model.GetComponentsInChildren<MonoBehaviour>())
        {
            if (!(behaviour is SkeletonAnimation))
            {
                Destroy(behaviour);
            }
        }
        if (characterData.Unlock)
        {
            SkeletonAnimation skeletonAnimation = model.transform.Find("Skeleton").GetComponent<SkeletonAnimation>();
            skeletonAnimation.loop = true;
            skeletonAnimation.AnimationName = "IDLE0";
        }

        // Differs from index because PlayerScroll's list leaves out filtered entries.
        int sortId = StrategyGameData.Instance.characterDataConfig.characterDataList.IndexOf(characterData);
        GetComponent<CharacterSelectItem>().Init(SelectItemType.Character, index, sortId, characterData.Id, characterData.Unlock);
    }
}

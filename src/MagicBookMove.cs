/*
 * Bobs the object forever, moving it 0.1 units up and back in local Y, taking one second each way.
 * The two DOTween moves each start the other when they complete.
 */
using DG.Tweening;
using UnityEngine;

public class MagicBookMove : MonoBehaviour
{
    private float originalPosY;        // 原始位置
    private float targetPosY;          // 目标位置

    void Start()
    {
        // 记录初始位置
        originalPosY = transform.localPosition.y;

        // 计算目标位置
        targetPosY = transform.localPosition.y + 0.1f;

        // 开始移动到目标位置
        MoveToTargetPos();
    }

    private void MoveToTargetPos()
    {
        transform.DOLocalMoveY(targetPosY, 1f).OnComplete(() => { MoveToOriginalPos(); });
    }

    private void MoveToOriginalPos()
    {
        transform.DOLocalMoveY(originalPosY, 1f).OnComplete(() => { MoveToTargetPos(); });

    }

}

/*
 * Lays seven child models out in a horizontal row and moves any model that passes either edge to
 * the other end, so the row loops. It also scales each model down by its distance from world x =
 * 0. Start builds the list and the edge limits, and Update checks them every frame. ModelMove
 * tweens this parent object sideways, which carries all the children with it and so drives both
 * the wrapping and the scaling.
 */
using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using DG.Tweening;

public class BgModelMove : MonoBehaviour
{
    /// <summary>
    /// Set while this component is enabled and cleared on disable, so it is null whenever the
    /// component is disabled.
    /// </summary>
    public static BgModelMove Instance;
    List<GameObject> bgModelList;

    float minShift;
    float maxShift;

    GameObject bgModel0;
    GameObject bgModel1;
    GameObject bgModel2;
    GameObject bgModel3;
    GameObject bgModel4;
    GameObject bgModel5;
    GameObject bgModel6;
    //水平偏移量
    float itemHorizontalSpace = 3.5f;
    /// <summary>
    /// Extra x added to every model's starting position; the snap in ModelMove rounds to whole
    /// spacings and does not include it.
    /// </summary>
    float itemHorizontalSpaceOffset = 0.6f;
    /// <summary>
    /// World distance from x = 0 at which a model's scale reaches zero; see the scaling loop in
    /// Update.
    /// </summary>
    float maxScaleDistance = 15;

    void OnEnable()
    {
        Instance = this;
    }

    void OnDisable()
    {
        Instance = null;
    }

    // Use this for initialization
    void Start()
    {
        bgModelList = new List<GameObject>();
        bgModel0 = transform.Find("ren").gameObject;
        bgModel1 = transform.Find("ren (1)").gameObject;
        bgModel2 = transform.Find("ren (2)").gameObject;
        bgModel3 = transform.Find("ren (3)").gameObject;
        bgModel4 = transform.Find("ren (4)").gameObject;
        bgModel5 = transform.Find("ren (5)").gameObject;
        bgModel6 = transform.Find("ren (6)").gameObject;
        bgModelList.Add(bgModel0);
        bgModelList.Add(bgModel1);
        bgModelList.Add(bgModel2);
        bgModelList.Add(bgModel3);
        bgModelList.Add(bgModel4);
        bgModelList.Add(bgModel5);
        bgModelList.Add(bgModel6);

        for (int i = 0; i < bgModelList.Count; i++)
        {
            // These are world positions: with spacing 3.5 and offset 0.6 the seven models start at
            // x = 0.6, 4.1, 7.6 and so on up to 21.6.
            bgModelList[i].transform.position = new Vector3(i * itemHorizontalSpace + itemHorizontalSpaceOffset, 0, 3.6f);
        }

        // Integer division is used, and the unary minus applies before it. For 7 items, -7 / 2 is
        // -3, so minShift = -10.5 and maxShift = 10.5. For 6 items the range would be -10.5 to 7.
        if (bgModelList.Count % 2 == 0)
        {
            minShift = -bgModelList.Count / 2 * itemHorizontalSpace;
            maxShift = (bgModelList.Count / 2 - 1) * itemHorizontalSpace;
        }
        else
        {
            minShift = -bgModelList.Count / 2 * itemHorizontalSpace;
            maxShift = bgModelList.Count / 2 * itemHorizontalSpace;
        }
    }

    void Update()
    {

        //位置偏移（实现循环效果）
        for (int i = 0; i < bgModelList.Count; i++)
        {
            //左右临界值偏移位置
            if (bgModelList[i].transform.position.x < minShift)
            {
                //求出上一个索引位置
                int prevIndex = i == 0 ? bgModelList.Count - 1 : i - 1;
                // The model is placed one spacing past its neighbour in list order, which keeps
                // the order across the wrap. That neighbour may itself still be out of range, so
                // models that start past maxShift settle over several frames.
                bgModelList[i].transform.position = new Vector3(bgModelList[prevIndex].transform.position.x + itemHorizontalSpace, bgModelList[i].transform.position.y, bgModelList[i].transform.position.z);
            }
            else if (bgModelList[i].transform.position.x > maxShift)
            {
                //求出下一个索引
                int nextIndex = i == bgModelList.Count - 1 ? 0 : i + 1;
                bgModelList[i].transform.position = new Vector3(bgModelList[nextIndex].transform.position.x - itemHorizontalSpace, bgModelList[i].transform.position.y, bgModelList[i].transform.position.z);
            }
        }


        //实时缩放计算
        for (int i = 0; i < bgModelList.Count; i++)
        {
            //取绝对值（需要最大缩放距离，和最小距离的缩放比例）
            float absV = Mathf.Abs(bgModelList[i].transform.position.x);
            // Models at distance 15 or more are skipped and keep whatever scale they last had.
            if (absV < maxScaleDistance)
            {
                //求出缩放比例（这个表达式就是获取缩放倍率）
                float scaleRatio = Mathf.Clamp(1.0f - absV / maxScaleDistance, 0, 1f);
                bgModelList[i].transform.localScale = new Vector3(scaleRatio, scaleRatio, 1);
            }
        }
    }

    /// <summary>
    /// Model移动
    /// </summary>
    public void ModelMove(int moveSize)
    {
        // Tweens the whole row by moveSize spacings over 0.5 s; a negative moveSize moves it left.
        transform.DOMoveX(transform.position.x + moveSize * itemHorizontalSpace, 0.5f).OnComplete(() =>
        {
            // On completion the x is snapped to the nearest multiple of 3.5, so 3.4 becomes 3.5
            // and the row ends on the grid.
            transform.position = new Vector3(Mathf.Round(transform.position.x / itemHorizontalSpace) * itemHorizontalSpace, transform.position.y, transform.position.z);
        });
    }
}

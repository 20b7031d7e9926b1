/*
 * Drives a horizontal, endlessly wrapping strip of pooled items for spin-style selection. Init
 * lays the items out at a fixed spacing and derives world-space wrap bounds. DoScroll tweens the
 * whole container many item widths, and during the tween Update moves any item that crosses a
 * bound to the far end of the ring. When the tween ends, the callback runs, the new front index is
 * computed, and SetPosition resets the container and items so that index sits at the origin with
 * neighbours on both sides. stopRunning separates the moving phase from the settled phase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


namespace ZendaRa {
    /// <summary>
    /// 横向选项界面
    /// </summary>
    public class ScrollPanel : MonoBehaviour {

        // 选项预设
        [Tooltip("元素预设路径")]
        public string itemPrefabPath;

        // 选项数量
        private int itemCount;

        // 选项之间的间隔
        [Tooltip("元素之间的距离")]
        public int itemSpacing;

        // 选项缩放
        [Tooltip("元素缩放值")]
        public Vector3 scale;

        // 滚动时间
        [Tooltip("元素滚动时间")]
        public float scrollTime;

        // 滚动的格子数=固定格子数+随机格子数
        [Tooltip("元素滚动多少倍于总元素数")]
        public int scrollRange;

        // 界面可显示元素数量，只能是奇数
        [Tooltip("界面中可显示元素的数量,奇数个")]
        public int itemShow;

        // 最前面元素的索引
        [HideInInspector]
        public int selectItemIndex;


        // 元素列表
        private List<ScrollPanelItem> itemList = new List<ScrollPanelItem>();

        // 元素列表
        private List<Transform> itemTransformList = new List<Transform>();

        // 元素容器
        [Tooltip("元素容器")]
        public RectTransform containerRT;

        // 元素最小位置偏移
        private float minShift;

        // 元素最大位置偏移
        private float maxShift;

        // 移动距离
        private float moveDistance;

        // 暂停标志
        private bool stopRunning;

        // 元素实际间隔距离
        private float spacingInWorldSpace;

        // 移动方向
        private Direction moveDirection;

        /// <summary>
        /// Rebuilds the strip with count items. count must be at least 2, because the spacing is
        /// measured between the first two items. Items sit at local x = i * itemSpacing, with item
        /// 0 at the container origin.
        /// </summary>
        public void Init( int count ) {
            // Stops the wrapping in Update while old items are cleared and new ones placed.
            stopRunning = true;
            ClearItemList();
            // Resets the container x so item 0 starts at the origin.
            containerRT.anchoredPosition = new Vector2(0, containerRT.anchoredPosition.y);
            itemCount = count;

            // 从对象池加载处固定数目的元素
            for (int i = 0; i < itemCount; i++) {
                ScrollPanelItem spi = ResourceManager.Instance.GetObjectFromPool(itemPrefabPath, true, 10, typeof(ScrollPanelItem)).GetComponent<ScrollPanelItem>();
                spi.InitSinceShow(i);
                itemList.Add(spi);
                spi.transform.SetParent(containerRT);
                spi.transform.localScale = scale;
                spi.transform.localPosition = new Vector3(i * itemSpacing, 0, 0);
                itemTransformList.Add(spi.transform);
            }

            // 计算界面中，每个选项的间隔至此
            spacingInWorldSpace = Mathf.Abs(itemTransformList[0].position.x - itemTransformList[1].position.x);

            // 定位左边最小偏移
            minShift = itemTransformList[0].position.x - (spacingInWorldSpace * (Mathf.CeilToInt(itemShow / 2) + 1));
            // Wrap bounds lie itemShow / 2 + 1 spacings either side of item 0's starting x.
            // itemShow / 2 is integer division, so CeilToInt does not round up. Example: itemShow
            // 5 gives 2 + 1 = 3 spacings.
            maxShift = itemTransformList[0].position.x + (spacingInWorldSpace * (Mathf.CeilToInt(itemShow / 2) + 1));
        }

        /// <summary>
        /// Acts only while a scroll tween runs, and items keep their list order around a ring.
        /// Moving left, an item past minShift is placed one spacing to the right of the item before
        /// it, with item 0 following the last, so 4 items cycle 0, 1, 2, 3, 0. Moving right mirrors
        /// this at maxShift.
        /// </summary>
        void Update() {
            if (!stopRunning) {
                for (int i = 0; i < itemList.Count; i++) {
                    if (moveDirection == Direction.Left) {

                        // 当元素移动到屏幕左侧之后处于，把当前元素移动到列表最后一个元素右边
                        if (itemTransformList[i].position.x < minShift) {
                            int tmpIndex = (i == 0) ? itemList.Count - 1 : i - 1;
                            itemTransformList[i].position = new Vector3(itemTransformList[tmpIndex].position.x + spacingInWorldSpace, itemTransformList[i].position.y, 0);
                        }
                    } else if (moveDirection == Direction.Right) {

                        if (itemTransformList[i].position.x > maxShift) {
                            int tmpIndex = (i == itemList.Count - 1) ? 0 : i + 1;
                            itemTransformList[i].position = new Vector3(itemTransformList[tmpIndex].position.x - spacingInWorldSpace, itemTransformList[i].position.y, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The refresh item list.
        /// </summary>
        public void RefreshItemList() {
            // Re-runs InitSinceShow with each item's list position, so subclasses can redraw their
            // content without anything moving.
            for (int i = 0; i < itemList.Count; i++) {
                itemList[i].InitSinceShow(i);
            }
        }

        /// <summary>
        /// 清空滚动元素,对应引用字段也需要销毁
        /// </summary>
        public void ClearItemList() {
            // Returns every item to the pool. Both lists are cleared together because Update and
            // SetPosition index them in parallel.
            for (int i = 0; i < itemList.Count; i++) {
                ResourceManager.Instance.ReturnObjectToPool(itemList[i].gameObject);
            }
            itemList.Clear();
            itemTransformList.Clear();
        }

        /// <summary>
        /// 滚动到指定位置
        /// </summary>
        /// <param name="completeCallback">Complete callback.</param>
        /// <param name="moveDirection">Move direction.</param>
        /// <param name="destination">Destination index, -1 for random.</param>
        public void DoScroll(Action<int> completeCallback, Direction moveDirection = Direction.Left, int destination = -1) {
            int moveCount;
            this.moveDirection = moveDirection;
            stopRunning = false;

            float distance;
            if (destination == -1) {
                // Random target: Random.Range with ints excludes the upper bound. Example:
                // scrollRange 3, itemCount 5 and selectItemIndex 1 give Range(10, 15) minus 1, so
                // moveCount is 9 to 13.
                moveCount = UnityEngine.Random.Range((scrollRange - 1) * itemCount, scrollRange * itemCount) - selectItemIndex;
                distance = moveCount * spacingInWorldSpace;
            } else {
                // Fixed target: scrollRange full laps plus the signed gap to destination. Example:
                // scrollRange 3, itemCount 5, selectItemIndex 1 and destination 4 give 15 + 3 = 18
                // moving left, and 15 + (1 - 4) = 12 moving right.
                moveCount = scrollRange * itemCount + (moveDirection == Direction.Left ? destination - selectItemIndex : selectItemIndex - destination);
                distance = moveCount * spacingInWorldSpace;
            }
            // Left scrolls the container toward negative x.
            int dir = (moveDirection == Direction.Left) ? -1 : 1;
            // DOBlendableMoveBy moves the container relative to where it is, in world units,
            // matching the world-space spacing used for distance.
            containerRT.DOBlendableMoveBy(new Vector3(dir * distance, 0, 0), scrollTime, false).SetEase(Ease.InOutQuint).OnComplete(() => {
                // Set first, because SetPosition does nothing while running.
                stopRunning = true;
                if (completeCallback != null) {
                    // The callback gets moveCount % itemCount, computed before selectItemIndex is
                    // updated. In the 18-step example that is 3, while the new front index becomes
                    // 4.
                    completeCallback((moveCount % itemCount));
                }
                // itemCount is added before the second modulo because C# % keeps the sign of the
                // left operand. Example, left: ((1 + 18) % 5 + 5) % 5 = 4. Right, with 12 steps:
                // ((1 - 12) % 5 + 5) % 5 = (-1 + 5) % 5 = 4.
                selectItemIndex = ((selectItemIndex - dir * moveCount) % itemCount + itemCount) % itemCount;
                SetPosition(selectItemIndex);
            });
        }

        /// <summary>
        /// 设置界面位置
        /// </summary>
        /// <param name="index">Index.</param>
        public void SetPosition(int index) {
            // Applies only once settled; during a tween the call is ignored.
            if (!stopRunning) {
                return;
            }

            // 纠正偏移
            float x = -index * itemSpacing;
            // Shifts the container so the item at index sits at the local origin, replacing
            // wherever the tween left it.
            containerRT.anchoredPosition = new Vector2(x, containerRT.anchoredPosition.y);

            // 选人框回归,元素恢复初始化位置
            this.selectItemIndex = index;
            for (int j = 0; j < itemTransformList.Count; j++) {
                // Restores the unwrapped layout first, so that only the edge that needs wrapping
                // is changed.
                itemTransformList[j].transform.localPosition = new Vector3(j * itemSpacing, 0, 0);
            }

            // itemShow / 2 neighbours must show on each side; by integer division, 5 gives 2.
            int addCount = Mathf.CeilToInt(itemShow / 2);

            // 如果超出索引范围，从队首往前拼接元素
            if (index < addCount) {
                // 再把左边容量空出来
                for (int i = itemList.Count - 1; i >= (itemList.Count - addCount); i--) {
                    // Front is near the start, so the last addCount items are chained leftward
                    // from item 0. Example: 6 items, addCount 2 and index 0 place item 5 at
                    // -itemSpacing and item 4 at -2 * itemSpacing.
                    int tmpIndex = (i == itemList.Count - 1) ? 0 : i + 1;
                    itemTransformList[i].localPosition = new Vector3(itemTransformList[tmpIndex].localPosition.x - itemSpacing, itemTransformList[i].localPosition.y, 0);
                }
            } else if (index >= itemCount - addCount) {  // 如果超出索引范围，从队尾往后拼接元素
                // Front is near the end, so the first addCount items are chained after the last.
                // Example: 6 items, addCount 2 and index 5 place item 0 at 6 * itemSpacing and
                // item 1 at 7 * itemSpacing.
                for (int i = 0; i < addCount; i++) {
                    int tmpIndex = (i == 0) ? itemList.Count - 1 : i - 1;
                    itemTransformList[i].localPosition = new Vector3(itemTransformList[tmpIndex].localPosition.x + itemSpacing, itemTransformList[i].localPosition.y, 0);
                }
            }
        }
    }
}

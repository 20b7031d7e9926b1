/*
 * A list cell that tells a tap from a press and hold. A press on an IN_INVENTORY or
 * IN_TARGET_GROUP cell starts TouchStart, which sets ITEM_MOVEING and, after TIME_GAP, hands the
 * item to OnHeroBeginDrag. A click that comes first stops that coroutine, clears the flag and
 * calls OnClick. Setting ItemStatus through the property raises OnStatusChanged for subclasses.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZendaRa {

    /// <summary>
    /// 物品展示实体
    /// </summary>
    public class InventoryPickupItem : LoopScrollRectItem,IPointerDownHandler, IPointerClickHandler {

        /// <summary>
        /// Hold time in seconds before a press becomes a drag.
        /// </summary>
        private const float TIME_GAP = 0.25f;

        // 按下协程
        private Coroutine dragCoroutine;

        /// <summary>
        /// Backing field. InitSinceShow writes it directly, so reusing a cell does not raise
        /// OnStatusChanged.
        /// </summary>
        private InventoryItemStatus itemStatus;

        /// <summary>
        /// 在选择组中的索引
        /// </summary>
        /// <value>The index at target group.</value>
        public virtual int IndexAtTargetGroup { get; set; }

        /// <summary>
        /// 物品状态
        /// </summary>
        /// <value>The item status.</value>
        public InventoryItemStatus ItemStatus {
            get {
                return itemStatus;
            }
            set {
                itemStatus = value;
                OnStatusChanged();
            }
        }

        /// <summary>
        /// Resets scale and slot index, and marks the cell DISABLE when the manager already has
        /// this Index in a slot. Needs InventoryManager.Instance with Init already run.
        /// </summary>
        public override void InitSinceShow( int index ) {
            base.InitSinceShow(index);
            transform.localScale = Vector3.one;
            IndexAtTargetGroup = -1;
            if (InventoryManager.Instance.SelectedItemIDSet.Contains(Index)) {
                itemStatus = InventoryItemStatus.DISABLE;
            } else {
                itemStatus = InventoryItemStatus.IN_INVENTORY;
            }
        }


        /// <summary>
        /// Raises the pointer down event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
        public void OnPointerDown( PointerEventData eventData ) {
            // A press during another press, drag or return tween is ignored.
            if (InventoryManager.ITEM_MOVEING) {
                return;
            }
            switch (ItemStatus) {
                case InventoryItemStatus.IN_INVENTORY:
                case InventoryItemStatus.IN_TARGET_GROUP:
                    dragCoroutine = StartCoroutine(TouchStart());
                    break;
                case InventoryItemStatus.OUT_INVENTORY:
                    break;
            }
        }

        /// <summary>
        /// Raises the pointer click event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
        public void OnPointerClick( PointerEventData eventData ) {
            // Ignored while an item is being dragged.
            if (InventoryManager.Instance.CurrentPickupItem != null) {
                return;
            }
            StopAllCoroutines();
            // dragCoroutine is non-null only while the hold timer is still waiting, so the click
            // wins and the flag set by TouchStart is cleared.
            if (dragCoroutine != null) {
                InventoryManager.ITEM_MOVEING = false;
                dragCoroutine = null;
            }
            if (ItemStatus == InventoryItemStatus.IN_INVENTORY || ItemStatus == InventoryItemStatus.IN_TARGET_GROUP) {
                OnClick();
            }

        }

        /// <summary>
        /// Touchs the start.
        /// </summary>
        /// <returns>The start.</returns>
        private IEnumerator TouchStart() {
            InventoryManager.ITEM_MOVEING = true;
            yield return new WaitForSeconds(TIME_GAP);
            // Cleared before the hand-off so that a later click no longer treats the press as
            // pending.
            dragCoroutine = null;
            InventoryManager.Instance.OnHeroBeginDrag(this);
        }

        /// <summary>
        /// Raises the click event.
        /// </summary>
        public virtual void OnClick() { }

        /// <summary>
        /// Raises the status changed event.
        /// </summary>
        public virtual void OnStatusChanged() {}

    }

}

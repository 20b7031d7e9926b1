/*
 * Runs drag and drop between a scrolling inventory list and a fixed row of selection slots. After
 * a press is held, OnHeroBeginDrag either spawns a pooled copy of an inventory cell or lifts an
 * item out of its slot. While an item is held, Update follows the single touch, moving the item
 * and highlighting the nearest slot. MouseUp then places, inserts, swaps or sends the item back.
 * selectedItemArray and selectedItemIDSet are kept in step, and pickup items read the ID set to
 * grey out cells that are already chosen.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

namespace ZendaRa {
    /// <summary>
    /// 物品管理
    /// </summary>
    public class InventoryManager : MonoBehaviour {

        // 最小拖动距离
        private const float MIN_DRAG_GAP = 1;

        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so a later Awake replaces it. InventoryPickupItem
        /// reaches the manager through this field.
        /// </summary>
        public static InventoryManager Instance;
        /// <summary>
        /// Pool path used both for the enlarged copy made when an inventory cell is dragged and for
        /// the items that InitStartSelectItem places into slots.
        /// </summary>
        public string itemPrefabPath;

        // 物品拉取容器
        public Transform[] selectedFrameArray;

        // 物品拉取容器高亮
        public Transform[] highLightFrameArray;

        /// <summary>
        /// Number of inventory cells; Init passes it to scrollRect.
        /// </summary>
        public int totalCount;

        /// <summary>
        /// Slot contents: entry i is the item sitting on selectedFrameArray[i], or null when the
        /// slot is empty. Init sizes it to the frame count, and each placed item's
        /// IndexAtTargetGroup equals its entry number.
        /// </summary>
        [HideInInspector]
        public InventoryPickupItem[] selectedItemArray;
        /// <summary>
        /// Index values of the items currently in slots, kept in step with selectedItemArray.
        /// InventoryPickupItem.InitSinceShow reads it to show already chosen cells as DISABLE.
        /// </summary>
        private HashSet<int> selectedItemIDSet;

        public LoopScrollRect scrollRect;

        // 当前拖动的物品
        private InventoryPickupItem currentPickupItem;
        /// <summary>
        /// Scratch reference used only while InitStartSelectItem fills slots.
        /// </summary>
        private InventoryPickupItem ipi;
        /// <summary>
        /// Set by InventoryPickupItem when a press begins. It is cleared when a drop finishes
        /// (after any return tween), and also by OnEnable and Clear. While it is true,
        /// OnPointerDown on an item does nothing.
        /// </summary>
        public static bool ITEM_MOVEING = false;
        private RectTransform rectTransform;


        void Awake() {
            Instance = this;
        }

        void OnDestroy() {
            Instance = null;
        }

        public HashSet<int> SelectedItemIDSet {
            get {
                return selectedItemIDSet;
            }
        }

        public InventoryPickupItem CurrentPickupItem {
            get {
                return currentPickupItem;
            }
        }

        /// <summary>
        /// Must run before drags, InitStartSelectItem or Clear. It creates the slot array and ID
        /// set they use, and caches the RectTransform that MouseMove maps touches into.
        /// </summary>
        public void Init() {
            scrollRect.totalCount = totalCount;
            rectTransform = GetComponent<RectTransform>();
            selectedItemArray = new InventoryPickupItem[selectedFrameArray.Length];
            selectedItemIDSet = new HashSet<int>();
        }

        /// <summary>
        /// On re-enable, forgets any held item and turns all highlights off, since none is held. It
        /// then snaps each slotted item back onto its frame.
        /// </summary>
        void OnEnable() {
            ITEM_MOVEING = false;
            currentPickupItem = null;
            HightLightSelectedFrame();
            for (int i = 0; i < selectedItemArray.Length; i++ ) {
                if (selectedItemArray[i] != null) {
                    selectedItemArray[i].transform.position = selectedFrameArray[i].transform.position;
                }
            }
        }

        /// <summary>
        /// Called once the hold delay elapses. An inventory cell is not moved itself: it is marked
        /// DISABLE and a pooled copy with the same Index is dragged instead. A slotted item is
        /// lifted directly, and its slot and ID are released at once. Any other status leaves
        /// currentPickupItem unchanged.
        /// </summary>
        public void OnHeroBeginDrag( InventoryPickupItem item ) {
            switch (item.ItemStatus) {
                case InventoryItemStatus.IN_INVENTORY:
                    item.ItemStatus = InventoryItemStatus.DISABLE;
                    currentPickupItem = ResourceManager.Instance.GetObjectFromPool(itemPrefabPath, true, 5).GetComponent<InventoryPickupItem>();
                    currentPickupItem.InitSinceShow(item.Index);
                    currentPickupItem.ItemStatus = InventoryItemStatus.OUT_INVENTORY;
                    currentPickupItem.transform.SetParent(transform);
                    // Slightly enlarged while held; each placement resets the scale to one.
                    currentPickupItem.transform.localScale = Vector3.one * 1.1f;
                    currentPickupItem.transform.position = item.transform.position;
                    // Stops the list scrolling under the finger; MouseUp re-enables it once the
                    // drop settles.
                    scrollRect.enabled = false;
                    break;

                case InventoryItemStatus.IN_TARGET_GROUP:
                    currentPickupItem = item;
                    currentPickupItem.ItemStatus = InventoryItemStatus.OUT_TARGET_GROUP;
                    // Freeing the slot now lets MouseUp's insert search find this empty slot if
                    // the item is dropped back onto an occupied frame.
                    selectedItemArray[item.IndexAtTargetGroup] = null;
                    selectedItemIDSet.Remove(item.Index);
                    currentPickupItem.IndexAtTargetGroup = -1;
                    // As the last sibling, the item draws above the other slotted items while
                    // dragged.
                    currentPickupItem.transform.SetAsLastSibling();
                    break;
            }
        }

        /// <summary>
        /// Maps Input.mousePosition into this manager's rectangle through Camera.main and moves the
        /// held item to that local point.
        /// </summary>
        private void MouseMove(Vector3 position) {
            Vector2 localPoint = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, Input.mousePosition, Camera.main, out localPoint);
            currentPickupItem.transform.localPosition = localPoint;
        }

        /// <summary>
        /// Resolves the drop. The target is the nearest frame whose world distance from the item is
        /// under MIN_DRAG_GAP; with no such frame the item goes back to the inventory. Whenever the
        /// item is placed or sent back, the method nulls currentPickupItem, re-enables scrolling,
        /// refreshes highlights and clears ITEM_MOVEING, either at once or in a tween's OnComplete.
        /// </summary>
        private void MouseUp(Vector3 position) {
            float minDistanceOffset = Mathf.Infinity;
            int placeIndex = -1;
            for (int i = 0; i < selectedFrameArray.Length; i++) {
                float tmpDistance = Vector2.Distance(currentPickupItem.transform.position, selectedFrameArray[i].position);
                // Example: frames at 0.4 and 0.7 units both qualify and the 0.4 one wins; a frame
                // 1.0 or more units away never qualifies.
                if (tmpDistance < MIN_DRAG_GAP && minDistanceOffset > tmpDistance) {
                    minDistanceOffset = tmpDistance;
                    placeIndex = i;
                }
            }

            if (placeIndex != -1) {
                // 直接摆放
                if (selectedItemArray[placeIndex] == null) {
                    // Empty frame: the item is simply placed there.
                    selectedItemArray[placeIndex] = currentPickupItem;
                    selectedItemIDSet.Add(currentPickupItem.Index);
                    currentPickupItem.IndexAtTargetGroup = placeIndex;
                    currentPickupItem.ItemStatus = InventoryItemStatus.IN_TARGET_GROUP;
                    currentPickupItem.transform.position = selectedFrameArray[placeIndex].transform.position;
                    currentPickupItem.transform.localScale = Vector3.one;
                    scrollRect.enabled = true;
                    currentPickupItem = null;
                    HightLightSelectedFrame();
                    InventoryManager.ITEM_MOVEING = false;

                } else {
                    // 当前栏位已经摆放物品,交换物品
                    int selectItemArrayLen = selectedItemArray.Length;
                    // Occupied frame. An item dragged out of the row is inserted, pushing its
                    // neighbours toward a free slot. An item dragged from the inventory instead
                    // evicts the occupant.
                    int swapIndex = -1;
                    // 从放置开始的索引往后查询
                    if (currentPickupItem.ItemStatus == InventoryItemStatus.OUT_TARGET_GROUP) {
                        // Looks for the first empty slot at or after the drop point. The drop slot
                        // itself is occupied, so in effect the search starts one slot further on.
                        for (int i = placeIndex; i < selectItemArrayLen; i++) {
                            if (selectedItemArray[i] == null) {
                                swapIndex = i;
                                break;
                            }
                        }

                        // 往前移动
                        if (swapIndex != -1) {
                            // Shifts the run right by one. Example: [A, B, empty, C] with a drop
                            // on 0 finds swapIndex 2, moves B to 2 and A to 1, then the held item
                            // X lands on 0, giving [X, A, B, C].
                            for (int i = swapIndex; i > placeIndex; i--) {
                                selectedItemArray[i] = selectedItemArray[i - 1];
                                selectedItemArray[i].IndexAtTargetGroup = i;
                                selectedItemArray[i].transform.position = selectedFrameArray[i].transform.position;
                            }

                            selectedItemArray[placeIndex] = currentPickupItem;
                            selectedItemIDSet.Add(currentPickupItem.Index);
                            currentPickupItem.IndexAtTargetGroup = placeIndex;
                            currentPickupItem.ItemStatus = InventoryItemStatus.IN_TARGET_GROUP;
                            currentPickupItem.transform.position = selectedFrameArray[placeIndex].transform.position;
                            currentPickupItem.transform.localScale = Vector3.one;
                            scrollRect.enabled = true;
                            currentPickupItem = null;
                            HightLightSelectedFrame();
                            InventoryManager.ITEM_MOVEING = false;

                        } else {
                            // 从放置开始的索引往前查询
                            swapIndex = -1;
                            // Nothing is free to the right, so the search runs leftward from the
                            // drop point instead.
                            for (int i = placeIndex; i >= 0; i--) {
                                if (selectedItemArray[i] == null) {
                                    swapIndex = i;
                                    break;
                                }
                            }

                            // 往前移动
                            if (swapIndex != -1) {
                                // Shifts the run left by one. Example: [empty, A, B] with a drop
                                // on 2 finds swapIndex 0, moves A to 0 and B to 1, then X lands on
                                // 2, giving [A, B, X].
                                for (int i = swapIndex; i < placeIndex; i++) {
                                    selectedItemArray[i] = selectedItemArray[i + 1];
                                    selectedItemArray[i].IndexAtTargetGroup = i;
                                    selectedItemArray[i].transform.position = selectedFrameArray[i].transform.position;
                                }

                                selectedItemArray[placeIndex] = currentPickupItem;
                                selectedItemIDSet.Add(currentPickupItem.Index);
                                currentPickupItem.IndexAtTargetGroup = placeIndex;
                                currentPickupItem.ItemStatus = InventoryItemStatus.IN_TARGET_GROUP;
                                currentPickupItem.transform.position = selectedFrameArray[placeIndex].transform.position;
                                currentPickupItem.transform.localScale = Vector3.one;
                                scrollRect.enabled = true;
                                currentPickupItem = null;
                                HightLightSelectedFrame();
                                InventoryManager.ITEM_MOVEING = false;
                            }
                        }
                    } else {
                        // 交换
                        InventoryPickupItem removeItem = selectedItemArray[placeIndex];
                        // Inventory item onto an occupied slot: the occupant loses its slot and
                        // its ID before the new item takes its place, so the ID set stays matched
                        // to the slots.
                        selectedItemIDSet.Remove(removeItem.Index);
                        selectedItemArray[placeIndex] = currentPickupItem;
                        selectedItemIDSet.Add(currentPickupItem.Index);
                        currentPickupItem.IndexAtTargetGroup = placeIndex;
                        currentPickupItem.ItemStatus = InventoryItemStatus.IN_TARGET_GROUP;
                        currentPickupItem.transform.position = selectedFrameArray[placeIndex].transform.position;
                        currentPickupItem.transform.localScale = Vector3.one;
                        // Scrolling stays off while the evicted item flies back to its cell.
                        scrollRect.enabled = false;

                        // 被交换物品移动到物品仓库中
                        Transform removeItemTargetTransform = scrollRect.GetCellTransform(removeItem.Index);
                        // When scrollRect returns no transform for the evicted item's Index, there
                        // is nothing to animate toward, so the item goes straight back to the
                        // pool.
                        if (removeItemTargetTransform == null) {
                            removeItem.ItemStatus = InventoryItemStatus.IN_INVENTORY;
                            removeItem.IndexAtTargetGroup = -1;
                            ResourceManager.Instance.ReturnTransformToPool(removeItem.transform);
                            scrollRect.enabled = true;
                            currentPickupItem = null;
                            HightLightSelectedFrame();
                            InventoryManager.ITEM_MOVEING = false;
                        } else {
                            // Cleared before the tween so Update stops steering. ITEM_MOVEING
                            // stays true until OnComplete, which blocks new presses for the 0.05 s
                            // flight.
                            currentPickupItem = null;
                            removeItem.transform.DOMove(removeItemTargetTransform.position, 0.05f).OnComplete(() => {
                                removeItem.ItemStatus = InventoryItemStatus.IN_INVENTORY;
                                removeItem.IndexAtTargetGroup = -1;
                                ResourceManager.Instance.ReturnTransformToPool(removeItem.transform);
                                // The inventory cell for that Index was DISABLE while its ID was
                                // selected. It is made pickable again, and then the cell is
                                // refreshed.
                                InventoryPickupItem tmpInventoryPickupItem = removeItemTargetTransform.GetComponent<InventoryPickupItem>();
                                tmpInventoryPickupItem.ItemStatus = InventoryItemStatus.IN_INVENTORY;
                                tmpInventoryPickupItem.IndexAtTargetGroup = -1;
                                scrollRect.RefreshCell(removeItem.Index);
                                scrollRect.enabled = true;
                                HightLightSelectedFrame();
                                InventoryManager.ITEM_MOVEING = false;
                            });
                        }
                    }
                }



            } else {
                // No frame in range: the item returns to its inventory cell. For an item lifted
                // from a slot, its slot and ID were already released in OnHeroBeginDrag, so this
                // drops it from the selection.
                Transform removeItemTargetTransform = scrollRect.GetCellTransform(currentPickupItem.Index);

                if (removeItemTargetTransform == null) {
                    currentPickupItem.ItemStatus = InventoryItemStatus.IN_INVENTORY;
                    currentPickupItem.IndexAtTargetGroup = -1;
                    ResourceManager.Instance.ReturnTransformToPool(currentPickupItem.transform);
                    scrollRect.enabled = true;
                    currentPickupItem = null;
                    HightLightSelectedFrame();
                    InventoryManager.ITEM_MOVEING = false;
                } else {
                    // Local copy so the OnComplete closure keeps the item after the field is
                    // nulled. The 0.2 s tween also keeps ITEM_MOVEING set until it finishes.
                    InventoryPickupItem returnItem = currentPickupItem;
                    currentPickupItem = null;
                    returnItem.transform.DOMove(removeItemTargetTransform.position, 0.2f).OnComplete(() => {
                        scrollRect.enabled = true;
                        returnItem.ItemStatus = InventoryItemStatus.IN_INVENTORY;
                        returnItem.IndexAtTargetGroup = -1;
                        ResourceManager.Instance.ReturnTransformToPool(returnItem.transform);
                        InventoryPickupItem tmpInventoryPickupItem = removeItemTargetTransform.GetComponent<InventoryPickupItem>();
                        tmpInventoryPickupItem.ItemStatus = InventoryItemStatus.IN_INVENTORY;
                        tmpInventoryPickupItem.IndexAtTargetGroup = -1;
                        // Redraws all cells, whereas the swap path refreshes only the one cell.
                        scrollRect.RefreshCells();
                        HightLightSelectedFrame();
                        InventoryManager.ITEM_MOVEING = false;
                    });
                }
            }
        }


        /// <summary>
        /// 初始化已有物品,物品ID，-1表示目标目前位置为空
        /// </summary>
        /// <param name="idArray">Identifier array.</param>
        public void InitStartSelectItem( int[] idArray ) {
            // Runs only when every slot is empty; any occupied slot makes the whole call a no-op.
            for (int i = 0; i < selectedItemArray.Length; i++) {
                if (selectedItemArray[i] != null) {
                    return;
                }
            }

            // Entry i of idArray fills slot i, so idArray must be no longer than
            // selectedFrameArray. Example: {3, -1, 7} puts items 3 and 7 in slots 0 and 2 and
            // leaves slot 1 empty.
            for (int i = 0; i < idArray.Length; i++) {
                if (idArray[i] != -1) {
                    ipi = ResourceManager.Instance.GetObjectFromPool(itemPrefabPath, true, 5).GetComponent<InventoryPickupItem>();
                    ipi.transform.SetParent(transform);
                    ipi.transform.position = selectedFrameArray[i].position;
                    ipi.transform.localScale = Vector3.one;
                    ipi.InitSinceShow(idArray[i]);
                    selectedItemArray[i] = ipi;
                    ipi.ItemStatus = InventoryItemStatus.IN_TARGET_GROUP;
                    ipi.IndexAtTargetGroup = i;
                    selectedItemIDSet.Add(idArray[i]);
                }
            }
        }


        /// <summary>
        /// Uses the same nearest-within-MIN_DRAG_GAP rule as MouseUp to light the matching
        /// highlight frame and turn all others off. With no held item, or no frame in range, every
        /// highlight is off. highLightFrameArray entries line up by index with selectedFrameArray.
        /// </summary>
        private void HightLightSelectedFrame() {
            float minDistanceOffset = Mathf.Infinity;
            int highLightIndex = -1;

            if (currentPickupItem != null) {
                for ( int i = 0; i < selectedFrameArray.Length; i++ ) {
                    float tmpDistance = Vector2.Distance(currentPickupItem.transform.position, selectedFrameArray[i].position);
                    if (tmpDistance < MIN_DRAG_GAP && minDistanceOffset > tmpDistance) {
                        minDistanceOffset = tmpDistance;
                        highLightIndex = i;
                    }
                }
            }
            if (highLightIndex != -1) {
                for (int i = 0; i < highLightFrameArray.Length; i++) {
                    if (i == highLightIndex) {
                        highLightFrameArray[i].gameObject.SetActive(true);
                    } else {
                        highLightFrameArray[i].gameObject.SetActive(false);
                    }
                }
            } else {
                for (int i = 0; i < highLightFrameArray.Length; i++) {
                    highLightFrameArray[i].gameObject.SetActive(false);
                }
            }
            
        }


        /// <summary>
        /// Acts only while an item is held and exactly one touch is down; with any other touch
        /// count the item stays where it is.
        /// </summary>
        void Update() {
            if (currentPickupItem != null) {
                //鼠标抬起
                if (Input.touchCount == 1) {
                    Touch touch = Input.GetTouch(0);
                    // Ended and Canceled both count as a drop.
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                        MouseUp(touch.position);
                    }

                    if (touch.phase == TouchPhase.Moved) {
                        MouseMove(touch.position);

                    }
                }
                // Runs every frame while an item is held, so the highlight tracks the item.
                HightLightSelectedFrame();
            }
        }

        /// <summary>
        /// 清除
        /// </summary>
        public void Clear() {
            // Returns every slotted item to the pool, then empties the ID set and the list cells.
            for (int i = 0; i < selectedItemArray.Length; i++ ) {
                if (selectedItemArray[i] != null) {
                    ResourceManager.Instance.ReturnObjectToPool(selectedItemArray[i].gameObject);
                    selectedItemArray[i] = null;
                }
            }

            selectedItemIDSet.Clear();
            scrollRect.ClearCells();
            ITEM_MOVEING = false;
        }

    }
}

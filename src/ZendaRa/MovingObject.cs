/*
 * Spawns a row of randomly chosen prefab copies under a parent, spaced evenly around the parent's
 * origin on one axis. It then scrolls them every frame and moves any copy that passes the far
 * limit to just behind the copy that is currently last, which gives an endless conveyor of
 * decorations. Init must run once before Update, because Update reads the list, the two limits and
 * the move vector that Init sets.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZendaRa{
    [System.Serializable]
    public class MovingObject{
        /// <summary>
        /// prefab列表
        /// </summary>
        public GameObject[] prefabArray;
        /// <summary>
        /// 是否反转
        /// </summary>
        public bool flip;
        /// <summary>
        /// 关卡物体出现的间隔
        /// </summary>
        public float distance;
        /// <summary>
        /// 移动的方向
        /// </summary>
        public Direction moveDirection;
        /// <summary>
        /// 关卡中出现该物体的总数
        /// </summary>
        public int count;
        /// <summary>
        /// 物体所属的Parent
        /// </summary>
        public Transform parent;

        /// <summary>
        /// Speed multiplier: moveVector3 is a unit axis, so each frame a copy moves deltaTime times
        /// this value in local units.
        /// </summary>
        public float moveVelocityFractor = 1f;

        /// <summary>
        /// 出现位置的随机化
        /// </summary>
        public bool randomShow;
        
        /// <summary>
        /// Copies are kept in spawn order, which is also their order along the axis, and the wrap
        /// step in Update relies on that order to find each copy's neighbour.
        /// </summary>
        private List<Transform> transformList;
        public List<Transform> TransformList { get { return transformList; } }
        /// <summary>
        /// 将组装好的一组物体初始化
        /// </summary>
        public void Init(){
            transformList = new List<Transform>();
            // count / 2 is integer division, so the row is centred with the extra slot on the
            // negative side: for count 5 and distance 2 the limits are -4 and 4, and for count 4
            // they are -4 and 2.
            minShift = -count / 2 * distance;
            maxShift = (count - 1 - count / 2) * distance;
            for (int i = 0; i < count; i++){
                // The int overload of Random.Range excludes its upper bound, so any prefab slot
                // can be picked; a null slot leaves that position empty.
                GameObject asset = prefabArray[Random.Range(0, prefabArray.Length)];
                if (asset == null){
                    continue;
                }
                GameObject temp = GameObject.Instantiate(asset);
                if (flip){
                    // Mirrors the first child rather than the root, so the prefab must have at
                    // least one child.
                    temp.transform.GetChild(0).localScale = new Vector3(-1, 1, 1);
                }
                Animator animator = temp.GetComponent<Animator>();
                if (animator != null){
                    // Starting the default state at a random normalized time keeps the copies from
                    // animating in step; nothing is played if no clip is named default.
                    AnimationClip[] animationClips = animator.runtimeAnimatorController.animationClips;
                    for (int j = 0; j < animationClips.Length; j++){
                        if (animationClips[j].name == "default"){
                            animator.Play("default", 0, Random.Range(0f, 1f));
                        }
                    }
                }
                // Passing false keeps local values, so the local position set next is relative to
                // the parent.
                temp.transform.SetParent(parent, false);
                switch (moveDirection){
                    case Direction.Left:
                    case Direction.Right:
                        // Slot i sits at (i - count/2) * distance; for count 5 and distance 2 that
                        // gives -4, -2, 0, 2 and 4, the same range as minShift and maxShift.
                        temp.transform.localPosition = new Vector3((i - count / 2) * distance, 0, 0);
                        break;
                    case Direction.Up:
                    case Direction.Down:
                        temp.transform.localPosition = new Vector3(0, (i - count / 2) * distance, 0);
                        break;
                }
                transformList.Add(temp.transform);
            }
            switch (moveDirection){
                case Direction.Up:
                    moveVector3 = Vector3.up;
                    break;
                case Direction.Down:
                    moveVector3 = Vector3.down;
                    break;
                case Direction.Left:
                    moveVector3 = Vector3.left;
                    break;
                case Direction.Right:
                    moveVector3 = Vector3.right;
                    break;
            }
        }
        /// <summary>
        /// 每帧更新关卡背景
        /// </summary>
        public void Update(){
            for (int i = 0; i < transformList.Count; i++){
                // Translate with one argument moves in the copy's own local space.
                transformList[i].Translate(moveVector3 * Time.deltaTime * moveVelocityFractor);
            }
            // Wrapping runs only after every copy has moved, so each copy is placed relative to
            // its neighbour's position for this frame.
            for (int i = 0; i < transformList.Count; i++){
                int index;
                // With randomShow on, the gap is re-rolled between 0.5 and 1.5 times distance; it
                // only takes effect when a copy wraps.
                float gap = randomShow ? Random.Range(0.5f, 1.5f) * distance : distance;
                switch (moveDirection){
                    case Direction.Left:
                        if (transformList[i].localPosition.x < minShift){
                            // When moving left, copy 0 crosses minShift first and goes after copy
                            // count-1, the rightmost one; copy 1 then goes after copy 0. This way
                            // the previous index in the cycle is always the current rightmost
                            // copy.
                            index = i == 0 ? transformList.Count - 1 : i - 1;
                            transformList[i].localPosition = new Vector3(transformList[index].localPosition.x + gap, 0, 0);
                            transformList[i].gameObject.SetActive(true);
                        }
                        break;
                    case Direction.Right:
                        if (transformList[i].localPosition.x > maxShift){
                            // This mirrors the left case: copy count-1 crosses maxShift first and
                            // goes distance to the left of copy 0.
                            index = i == transformList.Count - 1 ? 0 : i + 1;
                            transformList[i].localPosition = new Vector3(transformList[index].localPosition.x - gap, 0, 0);
                            transformList[i].gameObject.SetActive(true);
                        }
                        break;
                    case Direction.Down:
                        if (transformList[i].localPosition.y < minShift){
                            index = i == 0 ? transformList.Count - 1 : i - 1;
                            transformList[i].localPosition = new Vector3(0, transformList[index].localPosition.y + gap, 0);
                            transformList[i].gameObject.SetActive(true);
                        }
                        break;
                    case Direction.Up:
                        if (transformList[i].localPosition.y > maxShift){
                            index = i == transformList.Count - 1 ? 0 : i + 1;
                            transformList[i].localPosition = new Vector3(0, transformList[index].localPosition.y - gap, 0);
                            transformList[i].gameObject.SetActive(true);
                        }
                        break;
                }
            }
        }

        //最小变化量
        private float minShift;
        //最大变化量
        private float maxShift;
        //物体移动的方向
        private Vector3 moveVector3;
    }
}

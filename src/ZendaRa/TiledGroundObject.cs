/*
 * Lays count copies of a ground cell prefab, loaded from Resources, in a row under parent at
 * cellWidth spacing, centred on the parent. Each copy starts its default animation state at a
 * random point.
 */
using UnityEngine;

namespace ZendaRa{
    [System.Serializable]
    public class TiledGroundObject {
        /// <summary>
        /// 物体所属的Parent
        /// </summary>
        public Transform parent;
        public string groundCellPath;
        public int count;
        public float cellWidth;

        public void Init(){
            for (int i = 0; i < count; i++){
                GameObject asset = Resources.Load(groundCellPath) as GameObject;
                GameObject temp = GameObject.Instantiate(asset);
                temp.transform.SetParent(parent, false);
                // For count 4 and cellWidth 1, the cells sit at -2, -1, 0 and 1.
                temp.transform.localPosition = new Vector3((i - count / 2) * cellWidth, 0, 0);
                temp.transform.localScale = Vector3.one;
                Animator animator = temp.GetComponent<Animator>();
                if (animator != null){
                    // A random normalized start time keeps neighbouring cells from animating in
                    // sync.
                    animator.Play("default", 0, Random.Range(0f,1f));
                }
            }
        }
    }

}

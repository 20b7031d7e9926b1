/*
 * Drives the whole background. Start initialises the moving decoration rows and the looping
 * layers, and Update scrolls the decoration rows every frame. LayerScaleAndMove is called from
 * outside with camera x to recycle loop tiles, shift parallax layers and pin fixed layers. A
 * static Instance exposes the live manager.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// 战斗背景管理
    /// </summary>
    public class BackGroundManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so the most recently awakened manager wins.
        /// </summary>
        public static BackGroundManager Instance;

        /// <summary>
        /// 循环无限滚动背景
        /// </summary>
        public LoopBackgroundConfig loopBackgroundConfig;
        /// <summary>
        /// 缩放的背景层级
        /// </summary>
        public List<LayerScaleObject> layerScaleObjectList;
        /// <summary>
        /// 固定视角的背景层级
        /// </summary>
        public MoveWithCameraObject moveWithCameraObject;

        /// <summary>
        /// 运动物体列表
        /// </summary>
        public List<MovingObject> movingObjectList;

        /// <summary>
        /// 屏幕边界
        /// </summary>
        private Vector2 screenLimit;

        private void Awake(){
            Instance = this;
        }

        private void OnDestroy() {
            Instance = null;
        }

        private void Start(){
            for (int k = 0; k < movingObjectList.Count; k++){
                movingObjectList[k].Init();
            }
            for (int j = 0; j < loopBackgroundConfig.loopBackgroundLayerList.Count; j++){
                // Depends on CameraMove.Instance already existing at Start and on its screen width
                // being in world units.
                loopBackgroundConfig.loopBackgroundLayerList[j].Init(CameraMove.Instance.ScreenWidthInWorld, loopBackgroundConfig.offset);
            }

            screenLimit = Utility.GetScreenWidthLimit();
        }

        private void Update()
        {
            for (int k = 0; k < movingObjectList.Count; k++)
            {
                movingObjectList[k].Update();
            }
        }

        /// <summary>
        /// With the default Direction.None, no loop layer recycles any tile, but the parallax and
        /// pinned layers still move.
        /// </summary>
        public void LayerScaleAndMove(float rate, float positionx, Direction moveDirection = Direction.None)
        {
            List<LoopBackgroundLayerObject> list = loopBackgroundConfig.loopBackgroundLayerList;
            for (int j = 0; j < list.Count; j++){
                list[j].DoUpdate(positionx, moveDirection);
            }

            for (int i = 0; i < layerScaleObjectList.Count; i++){
                LayerScaleObject layerScaleObject = layerScaleObjectList[i];
                // Local x is camera x times virtualDistance times 100, so camera x 10 with factor
                // 0.3 gives 300; local z is forced to 0.
                layerScaleObject.layerRoot.localPosition = new Vector3(positionx * layerScaleObject.virtualDistance * 100, layerScaleObject.layerRoot.localPosition.y, 0);
            }

            var array = moveWithCameraObject.transformArray;
            for (int i = 0; i < array.Length; i++)
            {
                // Only world x follows the camera, so these layers keep their own height and
                // depth.
                array[i].position = new Vector3(positionx, array[i].position.y, array[i].position.z);
            }
        }
    }
}

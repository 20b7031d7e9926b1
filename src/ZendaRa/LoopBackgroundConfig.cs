/*
 * Keeps each looping background layer seamless by recycling its child tiles. When a tile falls
 * more than half a screen plus an offset behind camera x, it is moved to the far side of its
 * neighbour in child order. Init collects the children and measures tile widths from their
 * spacing. It must run before DoUpdate, which does nothing while the arrays are unset.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ZendaRa;

namespace ZendaRa{
    [Serializable]
    public class LoopBackgroundConfig
    {
        public float offset;
        public List<LoopBackgroundLayerObject> loopBackgroundLayerList;
    }

    [Serializable]
    public class LoopBackgroundLayerObject{
        public Transform rootLayerTransform;
        private Transform[] transformArray;
        private float[] transformWidthArray;
        private float maxOffset;

        private int objectCount;

        public void Init(float screenWidth , float offset){
            // This is the distance from camera x past which a tile counts as off screen; for a
            // screen width of 20 and an offset of 2 it is 12.
            maxOffset = (screenWidth / 2 + offset);
            transformArray = new Transform[rootLayerTransform.childCount];
            for (int i = 0; i < transformArray.Length; i++){
                transformArray[i] = rootLayerTransform.GetChild(i);
            }
            objectCount = transformArray.Length;
            transformWidthArray = new float[objectCount];
            // Widths are measured between neighbouring children, so at least two are needed.
            if (transformArray.Length <= 1){
                Debugx.LogError("Object count in layer must bigger than 1");
                return;
            }
            // Each tile's width is its distance to the next child, and the last tile uses its
            // distance to the previous one. Vector3.Distance is three-dimensional, so any y or z
            // difference between children adds to the width.
            for (int i = 0; i < transformArray.Length; i++){
                if (i == 0){
                    transformWidthArray[i] = Vector3.Distance(transformArray[i].position, transformArray[i + 1].position);
                }else if (i == objectCount - 1){
                    transformWidthArray[i] = Vector3.Distance(transformArray[i - 1].position, transformArray[i].position);
                }else{
                    transformWidthArray[i] = Vector3.Distance(transformArray[i].position, transformArray[i+1].position);
                }
            }
        }

        public void DoUpdate(float x , Direction moveDirection){
            if (transformArray != null){
                for (int i = 0; i < transformArray.Length; i++){
                    switch (moveDirection){
                        case Direction.Right:
                        {
                            // The camera is moving right: with x 30 and maxOffset 12, a tile whose
                            // x is below 18 jumps to the previous child's x plus its own width.
                            // Because the tiles are ordered left to right, this puts it after the
                            // current rightmost tile.
                            if (x - maxOffset > transformArray[i].position.x)
                            {
                                int prev = i == 0 ?objectCount - 1 : i - 1;
                                transformArray[i].position = new Vector3(transformArray[prev].position.x + transformWidthArray[i], transformArray[i].position.y,
                                    transformArray[i].position.z);
                            }
                        }
                            break;
                        case Direction.Left:
                        {
                            // This mirrors the right case: a tile too far right goes one width to
                            // the left of the next child, which is the current leftmost.
                            if (x + maxOffset < transformArray[i].position.x)
                            {
                                int next = i == objectCount - 1 ? 0 : i + 1;
                                transformArray[i].position = new Vector3(transformArray[next].position.x - transformWidthArray[i], transformArray[i].position.y,
                                    transformArray[i].position.z);
                            }
                        }
                            break;
                    }
                }
            }
        }
    }
}

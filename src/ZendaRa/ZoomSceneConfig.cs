/*
 * Serializable zoom settings: zoomSpeed, zoomTime, timeScale, and orthogMin/orthogMax defaulting
 * to 3.9 and 4.9.
 */
using UnityEngine;

namespace ZendaRa
{
    //场景拉进拉远配置
    [System.Serializable]
    public class ZoomSceneConfig
    {
        public float zoomSpeed = 0.2f;
        public float zoomTime = 1;
        public float timeScale = 0.5f;
        public float orthogMin = 3.9f;
        public float orthogMax = 4.9f;
    }
}

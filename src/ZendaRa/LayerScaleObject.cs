/*
 * Pairs a layer root with a 0–1 parallax factor that the background manager applies to camera x.
 */
using UnityEngine;
using System;

namespace ZendaRa{
    [System.Serializable]
    public class LayerScaleObject  {
        public Transform layerRoot;
        [Range(0,1)]
        public float virtualDistance;
    }
}

/*
 * Holds serialized prefab path strings for square and circle collider boxes.
 */
using UnityEngine;
using System;

namespace ZendaRa.StrategyGameKit
{
    [Serializable]
    public class ColliderBoxConfig
    {
        public string squreBoxPrefabPath;
        public string circleBoxPrefabPath;
    }
}

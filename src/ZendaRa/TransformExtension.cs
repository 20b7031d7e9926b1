/*
 * Transform helpers for clearing a parent's children and adding an instantiated prefab as a child.
 */
using System;



using UnityEngine;

namespace ZendaRa
{
    public static class TransformExtension
    {

        public static void DestroyChildren(this Transform trans)
        {
            foreach (Transform child in trans)
            {
                // Object.Destroy waits until the end of the frame, so the loop can run while
                // destroying, and the children still count this frame.
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }
        public static Transform AddChildFromPrefab(this Transform trans, Transform prefab, string name = null)
        {
            Transform child = UnityEngine.Object.Instantiate(prefab);
            // With worldPositionStays false, the prefab keeps its local position, rotation and
            // scale under the new parent.
            child.SetParent(trans, false);
            if (name != null)
            {
                child.gameObject.name = name;
            }
            return child;
        }
    }
}

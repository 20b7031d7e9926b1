/*
 * Lists transforms that the background manager pins to camera x, keeping their y and z.
 */
using UnityEngine;

namespace ZendaRa
{
    [System.Serializable]
    public class MoveWithCameraObject
    {
        public Transform[] transformArray;
    }
}

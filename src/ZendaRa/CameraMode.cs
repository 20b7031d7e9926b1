/*
 * Lists camera modes: None, following a target by point or area, shake, zooms and tweening.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace ZendaRa
{
    public enum CameraMode
    {
        None,
        FollowTarget_Point,
        FollowTarget_Area,
        Shake,
        Zoom,
        ZoomScene,
        TweenToPoint,
    }
}

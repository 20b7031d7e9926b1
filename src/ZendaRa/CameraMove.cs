/*
 * Each LateUpdate first moves the camera's x toward the target according to cameraMode. It then
 * clamps x to the field range taken from the fight scene's point config. Finally it passes any
 * change in x to the background manager. SetCameraMode is the one place where mode and target
 * change, and both the GENERATE_MAINPLAYER event and MoveCameraToPosition go through it. lastX
 * holds the x last reported to the background, so tweened moves reach the background as well as
 * follow moves. A tween runs with no target, so it is not clamped.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// 战斗镜头（挂在主摄像机上）：跟随目标或移动到指定位置，只沿 x 方向移动，并带动背景层。
    /// 主角生成后默认以区域方式跟随主角；镜头不会移出场地的活动范围。
    /// </summary>
    public class CameraMove : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy only while it still points to this camera, so
        /// destroying an older camera does not wipe a newer camera's registration.
        /// </summary>
        public static CameraMove Instance;

        /// <summary>
        /// Only FollowTarget_Point and FollowTarget_Area move x in LateUpdate. With any other mode
        /// and a target set, the current x is still clamped each frame.
        /// </summary>
        public CameraMode cameraMode = CameraMode.None;

        /// <summary>
        /// 区域跟随：目标离开镜头中心超过这个距离时镜头才跟上
        /// </summary>
        public float FollowAreaHalfWidth = 1.5f;

        /// <summary>
        /// A null target stops both following and clamping. A target that is inactive in the
        /// hierarchy pauses following without being cleared.
        /// </summary>
        private Transform target;
        /// <summary>
        /// Starts at the Awake position, so the background is not told of any move until the
        /// camera's x first changes.
        /// </summary>
        private float lastX;

        /// <summary>
        /// 屏幕宽度（世界单位）
        /// </summary>
        public float ScreenWidthInWorld
        {
            get
            {
                // The camera is looked up and the width recomputed on every read, so a change of
                // resolution or camera size is picked up.
                Camera camera = GetComponent<Camera>();
                return camera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - camera.ScreenToWorldPoint(Vector3.zero).x;
            }
        }

        void Awake()
        {
            Instance = this;
            lastX = transform.position.x;
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        void OnEnable()
        {
            // Registered only while the camera is enabled, so a disabled camera ignores a new main
            // player.
            Singleton<XJEventManager>.Instance.AddListener("GENERATE_MAINPLAYER", OnGenerateMainPlayer);
        }

        void OnDisable()
        {
            Singleton<XJEventManager>.Instance.RemoveListener("GENERATE_MAINPLAYER", OnGenerateMainPlayer);
        }

        private void OnGenerateMainPlayer(object sender, EventArgs e)
        {
            // With no fight scene or no main player, the event is ignored and the current mode and
            // target stay.
            if (FightSceneManager.Instance != null && FightSceneManager.Instance.MainPlayer != null)
            {
                SetCameraMode(CameraMode.FollowTarget_Area, FightSceneManager.Instance.MainPlayer.transform);
            }
        }

        public void SetCameraMode(CameraMode mode, Transform target)
        {
            cameraMode = mode;
            // Mode and target are always replaced together. Passing null as the target stops
            // LateUpdate from moving or clamping the camera.
            this.target = target;
        }

        /// <summary>
        /// 在 duration 秒内移动到 position，并停止跟随
        /// </summary>
        public void MoveCameraToPosition(Vector3 position, float duration)
        {
            // Clears the target first so LateUpdate does not pull the camera back while the tween
            // runs.
            SetCameraMode(CameraMode.TweenToPoint, null);
            transform.DOMove(position, duration);
        }

        void LateUpdate()
        {
            if (target != null && target.gameObject.activeInHierarchy)
            {
                float x = transform.position.x;
                if (cameraMode == CameraMode.FollowTarget_Point)
                {
                    x = target.position.x;
                }
                else if (cameraMode == CameraMode.FollowTarget_Area)
                {
                    // Example with FollowAreaHalfWidth 1.5 and camera x 10: a target at 12 moves x
                    // to 10.5, a target at 9 leaves it at 10, and a target at 7 moves it to 8.5.
                    if (target.position.x > x + FollowAreaHalfWidth)
                    {
                        x = target.position.x - FollowAreaHalfWidth;
                    }
                    else if (target.position.x < x - FollowAreaHalfWidth)
                    {
                        x = target.position.x + FollowAreaHalfWidth;
                    }
                }
                // Only x changes; y and z keep their values.
                transform.position = new Vector3(ClampX(x), transform.position.y, transform.position.z);
            }

            // Runs whether or not a target is set, so moves made by a tween also drive the
            // background layers.
            float positionX = transform.position.x;
            if (positionX != lastX)
            {
                if (BackGroundManager.Instance != null)
                {
                    // The direction is Right when x grew since the last report and Left when it
                    // shrank.
                    BackGroundManager.Instance.LayerScaleAndMove(1f, positionX, positionX > lastX ? Direction.Right : Direction.Left);
                }
                lastX = positionX;
            }
        }

        /// <summary>
        /// 镜头画面不超出场地的左右活动范围
        /// </summary>
        private float ClampX(float x)
        {
            // Without a fight scene or any point config, x comes back unclamped.
            if (FightSceneManager.Instance == null || FightSceneManager.Instance.PointConfig == null || FightSceneManager.Instance.PointConfig.Length == 0)
            {
                return x;
            }
            PointConfig[] pointConfigs = FightSceneManager.Instance.PointConfig;
            // Endless mode uses the second config when there is one; every other case uses the
            // first.
            PointConfig pointConfig = StrategyGameKit.StrategyGameData.Instance.currentGameMode == GameMode.Endless && pointConfigs.Length > 1 ? pointConfigs[1] : pointConfigs[0];
            float halfWidth = ScreenWidthInWorld / 2f;
            float min = pointConfig.MoveRange_X_Min + halfWidth;
            float max = pointConfig.MoveRange_X_Max - halfWidth;
            // Example: a range of -10 to 30 with a screen 16 units wide gives min -2 and max 22. A
            // range of 0 to 10 gives min 8 and max 2, which is narrower than the screen, so the
            // camera centres at 5.
            if (min > max)
            {
                return (min + max) / 2f;
            }
            return Mathf.Clamp(x, min, max);
        }
    }
}

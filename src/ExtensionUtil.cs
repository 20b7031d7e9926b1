/*
 * Moves a transform toward a target's current position in steps that grow each frame, snaps onto
 * the target once a step would pass it, and then fires a callback. The component is created
 * lazily on the object named UIRoot and hosts these coroutines.
 */
using UnityEngine;
using System.Collections;
using System;

public class ExtensionUtil : MonoBehaviour
{
    /// <summary>
    /// MonoBehaviours are created through AddComponent, so this constructor only blocks direct new
    /// calls.
    /// </summary>
    private ExtensionUtil()
    {
    }
    private static ExtensionUtil Instance;
    public static ExtensionUtil GetInstance()
    {
        if (Instance == null)
        {
            // Requires an object named UIRoot in the scene on first use.
            Instance = GameObject.Find("UIRoot").AddComponent<ExtensionUtil>();
        }
        return Instance;
    }
    /// <summary>
    /// 带有加速的吸附效果
    /// </summary>
    /// <param name="target">目标位置</param>
    /// <param name="initStepLength">初始移动距离</param>
    /// <param name="OnComplete">结束回调</param>
    public void AdsorbMove(Transform transform, Transform target, float initStepLength = 0.01f, float stepLengthMax = 1f, Action OnComplete = null)
    {
        StartCoroutine(StartAdsorbMove(transform, target, initStepLength, stepLengthMax, OnComplete));
    }
    private IEnumerator StartAdsorbMove(Transform transform, Transform target, float initStepLength, float stepLengthMax, Action OnComplete)
    {
        bool moving = true;
        while (moving){
            Vector3 vec = target.position - transform.position;
            // The step would pass the target when it is longer than the distance left, on any axis
            // and also at no distance. From x 0 toward 1 with step 0.3: at 0.0 the distance 1 is
            // longer, so the transform moves, and at 0.9 the distance 0.1 is shorter, so it snaps.
            if (initStepLength > Mathf.Sqrt(vec.x * vec.x + vec.y * vec.y + vec.z * vec.z)){
                transform.position = target.position;
                moving = false;
                if (OnComplete != null){
                    OnComplete();
                }
            }else{
                // Moves initStepLength units along the unit direction to the target, which is
                // re-read every frame, so a moving target is followed.
                transform.position = transform.position + new Vector3(vec.x * (initStepLength / (Mathf.Sqrt(vec.x * vec.x + vec.y * vec.y + vec.z * vec.z))),
                    vec.y * (initStepLength / (Mathf.Sqrt(vec.x * vec.x + vec.y * vec.y + vec.z * vec.z))),
                    vec.z * (initStepLength / (Mathf.Sqrt(vec.x * vec.x + vec.y * vec.y + vec.z * vec.z))));

                // The step grows by a factor of 1 plus itself, so it speeds up faster as it grows:
                // 0.5 becomes 0.75, then 1.3125, which is clamped to stepLengthMax of 1.
                initStepLength *= (1 + initStepLength);
                if (initStepLength > stepLengthMax){
                    initStepLength = stepLengthMax;
                }
            }

            // One step per frame, with no deltaTime, so speed depends on frame rate.
            yield return null;
        }
    }
}

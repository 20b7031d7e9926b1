/*
 * Shakes this transform when a CAMERA_SHAKE notification arrives. Amplitude and duration come from
 * the damage box data keyed by the event's DamageBoxId. shakeCount tracks overlapping shakes, so
 * the first shake captures the rest position and only the last one to complete restores it.
 */
using System;
using UnityEngine;
using DG.Tweening;
using ZendaRa.StrategyGameKit;

public class CameraShake : MonoBehaviour
{
    float cameraShakeAmplitude;
    float cameraShakeTime;
    DOTweenAnimation dta;
    Vector3 originalPosition;
    int shakeCount;

    void OnEnable()
    {
        ZendaRa.Singleton<ZendaRa.XJEventManager>.Instance.AddListener("CAMERA_SHAKE", OnCameraShake);
    }

    void OnDisable()
    {
        ZendaRa.Singleton<ZendaRa.XJEventManager>.Instance.RemoveListener("CAMERA_SHAKE", OnCameraShake);
    }

    void Start()
    {
        dta = GetComponent<DOTweenAnimation>();
    }

    void OnCameraShake(object sender, EventArgs e)
	{
        CameraShakeEventArgs args = (CameraShakeEventArgs)e;
		cameraShakeAmplitude = ZendaRa.StrategyGameKit.StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary[args.DamageBoxId].shockScreenAmplitude;
		cameraShakeTime = ZendaRa.StrategyGameKit.StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary[args.DamageBoxId].shockScreenTime;
        // Post-increment: only a shake that starts while no other is running records the rest
        // position, with y forced to 0.
        if (shakeCount++ == 0)
            originalPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
        transform.DOShakePosition(cameraShakeTime, Vector3.one * cameraShakeAmplitude, vibrato: 10, randomness: 90, snapping: false, fadeOut: true).OnComplete(() =>
        {
            // With two overlapping shakes, the first completion takes the count from 2 to 1 and
            // leaves the position alone. The second takes it to 0 and snaps back.
            if (--shakeCount == 0)
                transform.localPosition = originalPosition;
        });
    }
}

/*
 * Serializable shake settings: shake time, amount and decrease factor, all defaulting to zero.
 */
using UnityEngine;

namespace ZendaRa
{
    [System.Serializable]
    public class CameraShakeConfig
    {
        public float shakeTime;
        public float shakeAmount;
        public float decreaseFactor;
    }
}

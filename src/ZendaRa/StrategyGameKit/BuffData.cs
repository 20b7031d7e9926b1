/*
 * Plain data for one buff: its type, duration, value, tick interval and effect path.
 */
using System;
namespace ZendaRa.StrategyGameKit
{
    [Serializable]
    public class BuffData
    {
        public string id;
        public BuffType buffType;
        public float duration;
        public float value;
        public float interval;
        public string effectResourcePath;

        /// <summary>
        /// Starts a buff with float.MaxValue duration and interval, zero value, an empty id and the
        /// path string "-1".
        /// </summary>
        public BuffData(BuffType buffType)
        {
            id = string.Empty;
            this.buffType = buffType;
            this.duration = float.MaxValue;
            this.value = 0;
            this.interval = float.MaxValue;
            this.effectResourcePath = "-1";
        }

        public BuffData()
        {
        }
    }
}

/*
 * Event data for an animation state change: the state, whose name the bridge plays, and whether it
 * loops. Both are set once by the constructor.
 */
using System;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 动画状态改变的参数
    /// </summary>
    public class AnimationEventArgs : EventArgs
    {
        public AnimationEventArgs(AnimationState state, bool loop)
        {
            State = state;
            Loop = loop;
        }

        public AnimationState State { get; private set; }

        /// <summary>
        /// 是否循环播放
        /// </summary>
        public bool Loop { get; private set; }
    }
}

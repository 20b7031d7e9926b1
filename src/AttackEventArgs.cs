/*
 * Event data that carries how many hits an attack landed, set through either constructor.
 */
using System;
using ZendaRa.StrategyGameKit;

public class AttackEventArgs : EventArgs
{
    public AttackEventArgs()
    {
    }

    public AttackEventArgs(int HitCount)
    {
        this.HitCount = HitCount;
    }

    /// <summary>
    /// 攻击命中数
    /// </summary>
    public int HitCount { get; set; }
}

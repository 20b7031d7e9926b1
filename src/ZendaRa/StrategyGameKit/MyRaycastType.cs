/*
 * Bit flags for raycast directions: left 1, right 2, foot 4, head 8; SIDES is 3, and ALL and ANY
 * are 15.
 */
using System;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// The raycast type.
    /// </summary>
    [Flags]
    public enum MyRaycastType
    {
        NONE = 0,
        SIDE_LEFT = 1 << 0,
        SIDE_RIGHT = 1 << 1,
        FOOT = 1 << 2,
        HEAD = 1 << 3,
        SIDES = SIDE_LEFT | SIDE_RIGHT,
        ALL = FOOT | HEAD | SIDES,
        ANY = ALL
    }
}

/*
 * Combinable button phases: DOWN 1, HELD 2, UP 4; ANY is 7, DOWN_OR_HELD 3.
 */
using System;

namespace ZendaRa.StrategyGameKit
{
    [Flags]
    public enum ButtonState
    {
        NONE = 0,
        DOWN = 1,
        HELD = 2,
        UP = 4,
        ANY = DOWN | HELD | UP,
        DOWN_OR_HELD = DOWN | HELD
    }
}

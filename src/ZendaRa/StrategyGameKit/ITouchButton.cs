/*
 * A touch button that reports its current ButtonState flags.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public interface ITouchButton
    {
        ButtonState ButtonState { get; }
    }
}

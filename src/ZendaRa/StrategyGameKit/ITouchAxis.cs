/*
 * A touch axis that exposes one read-only float Value.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public interface ITouchAxis
    {
        float Value { get; }
    }
}

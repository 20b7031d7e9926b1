/*
 * Contract for anything that takes damage described by a DamageInfo.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public interface IHurtable
    {
        void Damage(DamageInfo info);
    }
}

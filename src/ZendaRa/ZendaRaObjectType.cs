/*
 * Kinds of game objects, from characters to skills and combat slots.
 */
using UnityEngine;


namespace ZendaRa
{
    public enum ZendaRaObjectType{
        CHARACTER,
        CHARACTERGROW,
        WEAPON,
        EQUIPMENT,
        COMBATSLOT,
        SKILL,
        COMBATMAGICSLOT,
    }
}

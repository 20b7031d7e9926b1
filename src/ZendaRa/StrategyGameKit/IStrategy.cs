/*
 * Per-character combat stats: id, current and max blood, team, attack, defence, CharacterData and
 * sorting order, all read-write.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public interface IStrategy
    {
        string CharacterId { get; set; }
        float MaxBlood { get; set; }
        float Blood { get; set; }
        global::TeamType TeamType { get; set; }
        float DefenceValue { get; set; }
        float AttackValue { get; set; }
		global::CharacterData CharacterData{ get; set; }
        int SortingOrder { get; set; }
    }
}

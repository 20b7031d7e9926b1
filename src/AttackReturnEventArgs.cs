/*
 * Event payload listing the characters damaged by one attack.
 */
using System.Collections.Generic;
using System;
using ZendaRa.StrategyGameKit;

public class AttackReturnEventArgs : EventArgs
{
    public List<Character> ThisAttackDamagedCharacterList;
}

using System;
using ZendaRa;

/// <summary>
/// Price of unlocking one lineup slot; -1 in goldNeed, diamondNeed or adsNeed means that way is
/// not offered.
/// </summary>
[Serializable]
public class EmbattleUnlockSlotData : ZendaRaObject
{
    public string id;
}

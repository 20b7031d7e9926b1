using System;
using ZendaRa;

/// <summary>
/// Price of unlocking one magic slot; -1 in goldNeed, diamondNeed or adsNeed means that way is not
/// offered.
/// </summary>
[Serializable]
public class EmbattleUnlockMagicSlotData : ZendaRaObject
{
    public string id;
}

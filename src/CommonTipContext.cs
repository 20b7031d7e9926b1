/*
 * Describes a tip dialog: a localization key for its text and flags that choose which button and
 * which follow-up screen the view uses.
 */
using DG.Tweening;
using UnityEngine;
using ZendaRa;

public class CommonTipContext : BaseContext
{
    public static CommonTipContext Instance;
    public string textKey;
    public bool isWatchAds;
    public bool isEndlessAccounts;
    public bool isBuyDiamond;
    public CommonTipContext(string textKey, bool isWatchAds = false, bool isEndlessAccounts = false, bool isBuyDiamond = false) :
        base(new UIType("View/Common/CommonTipView"))
    {
        // The view reads this static field, so the most recently constructed tip is the one shown.
        Instance = this;
        this.textKey = textKey;
        this.isWatchAds = isWatchAds;
        this.isBuyDiamond = isBuyDiamond;
        this.isEndlessAccounts = isEndlessAccounts;


    }
}

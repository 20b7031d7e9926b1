/*
 * Values start at 1, so 0 matches no member.
 */
namespace ZendaRa
{
    // 插屏广告类型，数值与在线参数一致
    public enum AdsType
    {
        ADMOB = 1,
        CHARTBOOST = 2,
        MOREGAME = 3,
        MIX = 4
    }
}

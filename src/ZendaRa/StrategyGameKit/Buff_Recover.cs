/*
 * Buff whose DoBuff override is empty, so it adds no action of its own.
 */
namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 修复BUFF
    /// </summary>
    public class Buff_Recover : Buff
    {
        protected override void DoBuff()
        {
        }
    }
}

/*
 * Pairs a BuffData with an optional override value; the one-argument constructor clears the flag
 * and the two-argument one sets it.
 */
using ZendaRa.StrategyGameKit;

public class BuffInfo
{
	public BuffData BuffData;

	public bool OverrideValue;

	public float OverridedValue;

	public BuffInfo(BuffData buffData)
	{
		BuffData = buffData;
		OverrideValue = false;
	}

	public BuffInfo(BuffData buffData, float overridedValue)
	{
		BuffData = buffData;
		OverrideValue = true;
		OverridedValue = overridedValue;
	}
}

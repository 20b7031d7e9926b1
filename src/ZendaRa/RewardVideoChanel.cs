/*
 * Reward video channels by name, with NONE as the zero value.
 */
namespace ZendaRa
{
    public enum RewardVideoChanel
	{
		NONE,
		UNITY,
		ADMOB,
		CHARTBOOST,
	}
}

/*
 * Load outcomes; LOAD_NORMAL is an alias sharing SUCCESS's value, zero.
 */
namespace ZendaRa
{
    public enum LoadEvenetType
	{
		SUCCESS,
		NETWORK_TIMEOUT,
		SERVER_ERROR,
		DO_NOTHING,
		LOAD_NORMAL = SUCCESS
	}
}

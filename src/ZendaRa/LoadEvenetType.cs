namespace ZendaRa
{
    public enum LoadEvenetType
	{
		SUCCESS,
		NETWORK_TIMEOUT,
		SERVER_ERROR
	}
}

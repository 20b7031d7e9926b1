namespace ZendaRa
{
    public enum EnterHomeSceneMode
	{
		none,
		/// <summary>
		/// Home View
		/// </summary>
		HomeView,
		/// <summary>
		/// 选择模式面板
		/// </summary>
		ChooseModeView,
		HomeView_Character,
		HomeView_Map,
	}
}

namespace ZendaRa {
    /// <summary>
    /// 无限滚动界面元素
    /// </summary>
    public class ScrollPanelItem : LoopScrollRectItem {
    }
}

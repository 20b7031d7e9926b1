/*
 * Base for pooled list cells: InitSinceShow stores the shown index, ScrollCellIndex forwards to
 * it, and subclasses override it to refresh content.
 */
namespace ZendaRa {
    /// <summary>
    /// 循环列表元素脚本
    /// </summary>
    public class LoopScrollRectItem : PoolObject {

        /// <summary>
        /// 列表中的索引
        /// </summary>
        /// <value>The index.</value>
        public virtual int Index { get; protected set; }

        public virtual void InitSinceShow( int index ) {
            Index = index;
        }

        public void ScrollCellIndex( int index ) {
            InitSinceShow(index);
        }
    }
}

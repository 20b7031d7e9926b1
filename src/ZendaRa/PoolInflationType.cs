/*
 * How pool capacity grows: by one item, or to double its size.
 */
namespace ZendaRa
{
    public enum PoolInflationType
	{
		INCREMENT, // 匹配池容量增加一项目容量
		DOUBLE    // 池容量扩大到当前大小的两倍
	}
}

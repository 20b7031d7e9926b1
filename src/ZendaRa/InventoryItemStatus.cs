/*
 * Item status: in or out of inventory or target group, or disabled.
 */
namespace ZendaRa
{
    public enum InventoryItemStatus
	{
		IN_INVENTORY,
		OUT_INVENTORY, 
		IN_TARGET_GROUP,
		OUT_TARGET_GROUP,
		DISABLE,
	}
}

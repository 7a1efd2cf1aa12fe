/*
 * Declares an inventory item's read-only fields; only Count can also be set.
 */
namespace com.gardedex.mma.shared.data
{
	public interface InventoryItemData
	{
		int ItemId { get; }
		int CategoryId { get; }
		string Name { get; }
		int Count { get; set; }
		int Level { get; }
		int Price { get; }
		int PremiumPrice { get; }
	}
}

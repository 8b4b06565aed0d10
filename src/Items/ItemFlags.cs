/*
 * Bit masks: FLAG_LOOT | FLAG_STORABLE is 12, and 0x800000 is bit 23.
 */
namespace Belsavel.Items
{
	public static class ItemFlags
	{
		public const int FLAG_LOOT = 4; /* 1 << 2 */
		public const int FLAG_STORABLE = 8; /* 1 << 3 */
		
		public const int FLAG_NONSELLABLE = 0x800000;
	}
}

/*
 * Single operation that attempts a collect and returns a bool result.
 */
namespace Belsavel.Crafting
{
	public interface ICollectCraftModel
	{
		bool CollectCraft();
	}
}

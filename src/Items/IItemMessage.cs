/*
 * Exposes the base ItemMessage shared by item message types.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Items
{
	public interface IItemMessage
	{
		ItemMessage BaseItem{ get; }
	}
}

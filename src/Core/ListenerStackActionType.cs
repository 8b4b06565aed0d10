/*
 * Three stack actions valued 0, 1 and 2 in declared order.
 */
namespace Belsavel.Core
{
	public enum ListenerStackActionType
	{
		Push,
		Pop,
		Remove
	}
}

/*
 * A [Flags] enum with one bit per state event, so values combine: StateEnter | StateExit is 3, and
 * None means no events.
 */
using System;

namespace Belsavel.UI
{
	[Flags]
	public enum AnimatorStateEventBitmask
	{
		None			   = 0,
		StateEnter         = 1 << 0,
		StateExit          = 1 << 1,
		StateIK            = 1 << 2,
		StateMachineEnter  = 1 << 3,
		StateMachineExit   = 1 << 4,
		StateMove          = 1 << 5,
		StateUpdate        = 1 << 6
	}
}

/*
 * Two events that pass the notifier itself, the progress one also carrying a float.
 */
using System;

namespace Belsavel.Core.Initialization
{
	public interface IProgressNotifier
	{
		event Action< IProgressNotifier, float > ProgressUpdatedEvent;
		event Action< IProgressNotifier > ProgressCompleteEvent;
	}
}

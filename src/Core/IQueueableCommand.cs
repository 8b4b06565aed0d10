using System;

namespace Belsavel.Core
{
	/// <summary>
	/// Represents a command that can be executed asynchronously in an owned queue object - IMPORTANT: once your command as finished executing,
	/// you MUST call the doNextProcessCallback - this is how the owning QueueableCommands object knows that it can process the next command
	/// This setup is used so you can take flexible approaches in how your commands complete (Ex synchronous, asynchronous actions) - however,
	/// cross command communication (if the situation arises) is done via "priority pushing" or "priority skipping."
	/// </summary>
	public interface IQueueableCommand
	{
		/// <summary>
		/// Processes the command        
		/// </summary>
		/// <param name="doNextProcessCallback">Do next process callback.</param>
		void Process( Action doNextProcessCallback );
	}
}

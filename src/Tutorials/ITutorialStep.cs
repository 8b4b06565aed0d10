/*
 * A step has an id, a float delay and a checkpoint flag, enter, update and exit hooks, a finished
 * check, and attached actions.
 */
namespace Belsavel.Tutorials
{
	public interface ITutorialStep
	{
		int StepId { get; }
		float Delay { get; }
		bool IsCheckpoint { get; }
		
		bool IsFinished();
		
		void OnStepEnter();
		void OnUpdate();
		void OnStepExit();
		
		void AddAction( ITutorialAction action );
	}
}

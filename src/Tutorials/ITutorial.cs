using Belsavel.Core;
using System;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// Plays steps in order and raises events on advancing, skipping and completing.
	/// </summary>
	public interface ITutorial
	{
		event Action< ITutorial, ITutorialStep > TutorialAdvancedToStep;
        	event Action< ITutorial > TutorialSkipped;
        	event Action< ITutorial > TutorialComplete;
		
		/// <summary>
		/// Identifier for this tutorial.
		/// </summary>
		int TutorialId { get; }
		
		void Play();
		// playFromStep will return true if step was found, else it wont play and return false
		bool PlayFromStep( int stepId );
		void Stop();
		
		/// <summary>
		/// Steps and actions are added before Play is called.
		/// </summary>
		void AddStep( ITutorialStep step );
		void AddAction( ITutorialAction action );
		
		/// <summary>
		/// True from Play until Stop, skip or completion.
		/// </summary>
		bool IsPlaying();
	}
}

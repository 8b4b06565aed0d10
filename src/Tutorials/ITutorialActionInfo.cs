/*
 * Loads its data from a TutorialActionMessage.
 */
using Belsavel.Core;
using Belsavel.Core.GameContext;

namespace Belsavel.Tutorials
{
	public interface ITutorialActionInfo
	{
		void LoadFromMessage( TutorialActionMessage message );
	}
}

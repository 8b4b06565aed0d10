using Belsavel.Core;

namespace Belsavel.Core
{
	/// <summary>
	/// Tests whether some requirement holds now, or would hold with one more matchable.
	/// </summary>
	public interface IRequirementMatcher
	{
		// Is this matcher currently matching? Assumes a final context
		bool Matches();
		
		// Is currently matching or would match in an additional matchable context?
		bool Matches( IMatchable matchable );
	}
}

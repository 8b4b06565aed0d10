/*
 * Exposes a read-only PuzzleUserInfoMessage for puzzle-specific user information.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Core.GameContext
{
	public interface IPuzzleUserInfoMessage
	{
		PuzzleUserInfoMessage PuzzleUserInfo { get; }
	}
}

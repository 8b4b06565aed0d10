/*
 * Exposes a read-only UserInfoMessage for general user information.
 */
using Belsavel.Core.GameContext;

namespace Belsavel.Core.GameContext
{
	public interface IUserInfoMessage
	{
		UserInfoMessage UserInfo { get; }
	}
}

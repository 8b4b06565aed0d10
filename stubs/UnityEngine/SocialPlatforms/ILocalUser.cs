// Unity engine stand-in: UnityEngine.SocialPlatforms.ILocalUser, the player signed in to the social platform.
using System;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>The local player of the social platform.</summary>
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);

		bool authenticated { get; }
	}
}

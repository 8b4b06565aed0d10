// Unity engine stand-in: UnityEngine.SocialPlatforms local user, the player of the active social platform.
using System;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// The player on the device's social platform. Nobody is signed in and sign-in does not succeed:
	/// <see cref="Authenticate"/> answers false at once.
	/// </summary>
	internal class LocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }

		public void Authenticate(Action<bool> callback)
		{
			Social.Recorded.Add("Authenticate");
			callback(false);
		}
	}
}

// Soomla Profile stand-in: SoomlaProfile, the SDK's calls to sign in and out of a social network and read the user's friends.
using System.Collections.Generic;

namespace Soomla.Profile
{
	/// <summary>
	/// Sign-in and friends on a social network, answered by the stand-in's device account
	/// (<see cref="SoomlaProfileStandIn"/>): no account (the start) means the user cancels every login.
	/// Every call answers through <see cref="ProfileEvents"/> on a later frame.
	/// </summary>
	public static class SoomlaProfile
	{
		/// <summary>Game time the user takes in the network's login dialog.</summary>
		const float kLoginSeconds = 1f;

		/// <summary>Game time a logout or friends request takes.</summary>
		const float kRequestSeconds = 0.05f;

		static UserProfile _loggedInUser;

		/// <summary>Forgets the session without raising events (the device's account changed).</summary>
		internal static void EndSession() { _loggedInUser = null; }

		public static bool IsLoggedIn(Provider provider)
		{
			return _loggedInUser != null;
		}

		/// <summary>Answers OnLoginFinished as the stand-in account, or OnLoginFailed with the stand-in's failure, or else OnLoginCancelled.</summary>
		public static void Login(Provider provider)
		{
			ProfileEvents.Later(kLoginSeconds, () => {
				UserProfile user = SoomlaProfileStandIn.LoginUser;
				string failure = SoomlaProfileStandIn.LoginFailure;
				if (failure != null)
				{
					ProfileEvents.LoginFailed(provider, failure);
				}
				else if (user == null)
				{
					ProfileEvents.LoginCancelled(provider);
				}
				else
				{
					_loggedInUser = user;
					ProfileEvents.LoginFinished(user);
				}
			});
		}

		/// <summary>Ends the session and answers OnLogoutFinished.</summary>
		public static void Logout(Provider provider)
		{
			_loggedInUser = null;
			ProfileEvents.Later(kRequestSeconds, () => ProfileEvents.LogoutFinished(provider));
		}

		/// <summary>Answers OnGetContactsFinished with the stand-in's friends, or OnGetContactsFailed when not logged in.</summary>
		public static void GetContacts(Provider provider)
		{
			ProfileEvents.Later(kRequestSeconds, () => {
				if (_loggedInUser == null)
				{
					ProfileEvents.GetContactsFailed(provider, "Not logged in");
				}
				else
				{
					ProfileEvents.GetContactsFinished(provider, new List<UserProfile>(SoomlaProfileStandIn.Friends));
				}
			});
		}
	}
}

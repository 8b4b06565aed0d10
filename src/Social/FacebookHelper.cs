using System;
using System.Collections;
using System.Collections.Generic;
using Soomla.Profile;

namespace Belsavel.Social
{
	/// <summary>
	/// The game's Facebook calls, over Soomla's profile API. Soomla answers every call through its
	/// ProfileEvents on a later frame, so each call keeps its callbacks until the matching event and
	/// every callback runs after the call has returned (callers show their spinner after the call).
	/// Profiles are handed on as FBUserProfile. A callback may be null.
	/// </summary>
	public class FacebookHelper : Singleton<FacebookHelper>
	{
		private readonly List<Action<FBUserProfile>> _loginSuccess = new List<Action<FBUserProfile>>();
		private readonly List<Action<string>> _loginFail = new List<Action<string>>();
		private readonly List<Action<Provider>> _logoutSuccess = new List<Action<Provider>>();
		private readonly List<Action<List<FBUserProfile>>> _contactsSuccess = new List<Action<List<FBUserProfile>>>();
		private readonly List<Action<string>> _contactsFail = new List<Action<string>>();

		public bool IsConnected
		{
			get { return SoomlaProfile.IsLoggedIn(Provider.FACEBOOK); }
		}

		#region MonoBehaviour Events
		void OnEnable()
		{
			ProfileEvents.OnLoginFinished += LoginFinished;
			ProfileEvents.OnLoginCancelled += LoginCancelled;
			ProfileEvents.OnLoginFailed += LoginFailed;
			ProfileEvents.OnLogoutFinished += LogoutFinished;
			ProfileEvents.OnGetContactsFinished += GetContactsFinished;
			ProfileEvents.OnGetContactsFailed += GetContactsFailed;
		}

		/// <summary>
		/// Answers still pending are dropped with the helper.
		/// </summary>
		void OnDisable()
		{
			ProfileEvents.OnLoginFinished -= LoginFinished;
			ProfileEvents.OnLoginCancelled -= LoginCancelled;
			ProfileEvents.OnLoginFailed -= LoginFailed;
			ProfileEvents.OnLogoutFinished -= LogoutFinished;
			ProfileEvents.OnGetContactsFinished -= GetContactsFinished;
			ProfileEvents.OnGetContactsFailed -= GetContactsFailed;
		}
		#endregion

		/// <summary>
		/// Opens Facebook's login. A cancelled login calls neither callback.
		/// </summary>
		public void Login(Action<FBUserProfile> success, Action<string> fail = null)
		{
			_loginSuccess.Add(success);
			_loginFail.Add(fail);
			SoomlaProfile.Login(Provider.FACEBOOK);
		}

		/// <summary>
		/// Soomla reports no failed logout, so fail is never called.
		/// </summary>
		public void Logout(Action<Provider> success, Action<string> fail)
		{
			_logoutSuccess.Add(success);
			SoomlaProfile.Logout(Provider.FACEBOOK);
		}

		/// <summary>
		/// The user's friends who play the game (Soomla's contacts). Soomla reports a refused
		/// permission as any other failure, so every failure goes to fail.
		/// </summary>
		public void GetFriendsPlayingGame(Action<List<FBUserProfile>> success, Action<string> fail, Action<string, string> permissionFail)
		{
			_contactsSuccess.Add(success);
			_contactsFail.Add(fail);
			SoomlaProfile.GetContacts(Provider.FACEBOOK);
		}

		/// <summary>
		/// Soomla has no call for the friends who could be invited, so this fails on the next frame.
		/// </summary>
		public void GetInvitableFriends(Action<List<FBUserProfile>> success, Action<string> fail, Action<string, string> permissionFail)
		{
			StartCoroutine(FailNextFrame(fail, "Invitable friends are not available"));
		}

		IEnumerator FailNextFrame(Action<string> fail, string message)
		{
			yield return null;
			if (fail != null)
			{
				fail(message);
			}
		}

		#region Profile Events
		void LoginFinished(UserProfile profile, string payload)
		{
			_loginFail.Clear();
			var user = new FBUserProfile(profile);
			foreach (Action<FBUserProfile> success in Take(_loginSuccess))
			{
				success(user);
			}
		}

		void LoginCancelled(Provider provider, string payload)
		{
			_loginSuccess.Clear();
			_loginFail.Clear();
		}

		void LoginFailed(Provider provider, string message, string payload)
		{
			_loginSuccess.Clear();
			foreach (Action<string> fail in Take(_loginFail))
			{
				fail(message);
			}
		}

		void LogoutFinished(Provider provider)
		{
			foreach (Action<Provider> success in Take(_logoutSuccess))
			{
				success(provider);
			}
		}

		void GetContactsFinished(Provider provider, List<UserProfile> contacts, string payload)
		{
			_contactsFail.Clear();
			var friends = new List<FBUserProfile>();
			foreach (UserProfile contact in contacts)
			{
				friends.Add(new FBUserProfile(contact));
			}
			foreach (Action<List<FBUserProfile>> success in Take(_contactsSuccess))
			{
				success(new List<FBUserProfile>(friends));
			}
		}

		void GetContactsFailed(Provider provider, string message, string payload)
		{
			_contactsSuccess.Clear();
			foreach (Action<string> fail in Take(_contactsFail))
			{
				fail(message);
			}
		}

		/// <summary>
		/// Empties the list and returns its callbacks that are set, so a callback may start a new
		/// call of the same kind.
		/// </summary>
		static List<T> Take<T>(List<T> callbacks) where T : class
		{
			var taken = callbacks.FindAll(callback => callback != null);
			callbacks.Clear();
			return taken;
		}
		#endregion
	}
}

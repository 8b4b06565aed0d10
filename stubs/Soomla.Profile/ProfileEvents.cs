// Soomla Profile stand-in: ProfileEvents, the SDK's object that receives the network's answers and raises them as events.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Profile
{
	/// <summary>
	/// The events the profile calls answer with. As with the real SDK, an answer comes on a later frame
	/// (the network's dialog or request takes time): <see cref="SoomlaProfile"/> hands each one to a hidden
	/// "ProfileEvents" object that raises it after the given game time. Answers still pending when the engine
	/// is reset are dropped with that object.
	/// </summary>
	public class ProfileEvents : MonoBehaviour
	{
		public static event Action<UserProfile, string> OnLoginFinished;
		public static event Action<Provider, string> OnLoginCancelled;
		public static event Action<Provider, string, string> OnLoginFailed;
		public static event Action<Provider> OnLogoutFinished;
		public static event Action<Provider, List<UserProfile>, string> OnGetContactsFinished;
		public static event Action<Provider, string, string> OnGetContactsFailed;

		static ProfileEvents _instance;

		internal static void Later(float seconds, Action answer)
		{
			if (_instance == null)
			{
				var go = new GameObject("ProfileEvents");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<ProfileEvents>();
			}
			_instance.StartCoroutine(Answer(seconds, answer));
		}

		static IEnumerator Answer(float seconds, Action answer)
		{
			yield return new WaitForSeconds(seconds);
			answer();
		}

		internal static void LoginFinished(UserProfile profile) { OnLoginFinished?.Invoke(profile, ""); }

		internal static void LoginCancelled(Provider provider) { OnLoginCancelled?.Invoke(provider, ""); }

		internal static void LoginFailed(Provider provider, string message) { OnLoginFailed?.Invoke(provider, message, ""); }

		internal static void LogoutFinished(Provider provider) { OnLogoutFinished?.Invoke(provider); }

		internal static void GetContactsFinished(Provider provider, List<UserProfile> contacts) { OnGetContactsFinished?.Invoke(provider, contacts, ""); }

		internal static void GetContactsFailed(Provider provider, string message) { OnGetContactsFailed?.Invoke(provider, message, ""); }
	}
}

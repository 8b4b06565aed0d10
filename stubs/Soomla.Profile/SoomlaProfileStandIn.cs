// Soomla Profile stand-in: the test hooks of the stand-in (the device's Facebook account) and its settings file SoomlaProfileStandIn.txt.
using System.Collections.Generic;
using System.IO;

namespace Soomla.Profile
{
	/// <summary>
	/// The Facebook account the stand-in's device holds. At the start there is none, so every login
	/// ends cancelled. A test signs in by setting <see cref="LoginUser"/> (for instance to
	/// <see cref="SettingsUser"/>) and then logging in as the game does. The friends who play the game come
	/// from the settings file SoomlaProfileStandIn.txt (built into the stand-in).
	/// </summary>
	public static class SoomlaProfileStandIn
	{
		static UserProfile _loginUser;
		static readonly UserProfile _settingsUser;
		static readonly List<UserProfile> _friends = new List<UserProfile>();

		static SoomlaProfileStandIn()
		{
			using (Stream stream = typeof(SoomlaProfileStandIn).Assembly.GetManifestResourceStream("SoomlaProfileStandIn.txt"))
			using (var reader = new StreamReader(stream))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					line = line.Trim();
					if (line.Length == 0 || line.StartsWith("#")) continue;
					int colon = line.IndexOf(':');
					string[] fields = line.Substring(colon + 1).Split('|');
					var profile = new UserProfile(fields[0].Trim(), fields[1].Trim(), fields[2].Trim(), fields[3].Trim(), fields[4].Trim());
					if (line.Substring(0, colon).Trim() == "user") _settingsUser = profile;
					else _friends.Add(profile);
				}
			}
		}

		/// <summary>
		/// The user a login signs in as; null (the start): the user cancels every login. Setting it (to
		/// anything) also ends the current session silently, so a test starts signed out.
		/// </summary>
		public static UserProfile LoginUser
		{
			get { return _loginUser; }
			set
			{
				_loginUser = value;
				SoomlaProfile.EndSession();
			}
		}

		/// <summary>When set, every login fails with this message (OnLoginFailed) whatever the account.</summary>
		public static string LoginFailure { get; set; }

		/// <summary>The user of the settings file.</summary>
		public static UserProfile SettingsUser { get { return _settingsUser; } }

		/// <summary>The logged-in user's friends who play the game, from the settings file.</summary>
		public static IList<UserProfile> Friends { get { return _friends.AsReadOnly(); } }
	}
}

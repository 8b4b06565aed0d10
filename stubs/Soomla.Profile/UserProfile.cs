// Soomla Profile stand-in: UserProfile, a person's profile on a social network.
namespace Soomla.Profile
{
	/// <summary>
	/// A person's profile on a social network: the signed-in user or one of their friends.
	/// </summary>
	public class UserProfile
	{
		public UserProfile(string profileId, string username, string firstName, string lastName, string avatarLink)
		{
			ProfileId = profileId;
			Username = username;
			FirstName = firstName;
			LastName = lastName;
			AvatarLink = avatarLink;
		}

		public string ProfileId { get; private set; }
		public string Username { get; private set; }
		public string FirstName { get; private set; }
		public string LastName { get; private set; }
		public string AvatarLink { get; private set; }
	}
}

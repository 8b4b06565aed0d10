// Soomla Profile stand-in: Provider, the social network a profile call names.
namespace Soomla.Profile
{
	/// <summary>
	/// A social network that profile calls and events name. The game signs in with Facebook only.
	/// </summary>
	public sealed class Provider
	{
		public static readonly Provider FACEBOOK = new Provider();

		Provider() { }
	}
}

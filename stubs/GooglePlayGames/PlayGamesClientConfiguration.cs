// Google Play Games plug-in stand-in: PlayGamesClientConfiguration and its Builder, the settings the platform is initialized with.
namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// The settings the platform is initialized with. The game builds the default one; the stand-in has no settings.
	/// </summary>
	public struct PlayGamesClientConfiguration
	{
		/// <summary>Builds a configuration.</summary>
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

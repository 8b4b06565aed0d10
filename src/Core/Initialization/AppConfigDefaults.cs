/*
 * Compile-time defaults for environment, game name, brand, version and starting points; const
 * values are copied into calling code at compile time, so changes need dependents rebuilt.
 */
namespace Belsavel.Core.Initialization
{
	public static class AppConfigDefaults
	{
		public const AppConfig.BuildEnvironment DEFAULT_ENVIRONMENT = AppConfig.BuildEnvironment.PROD;
		public const string DEFAULT_GAME_NAME = "bakery2";
		public const AppConfig.Brand DEFAULT_GAME_BRAND = AppConfig.Brand.BELSAVEL_STUDIOS;
		public const string DEFAULT_VERSION = "1.0.4";
		public const int DEFAULT_POINTS = 0;
	}
}

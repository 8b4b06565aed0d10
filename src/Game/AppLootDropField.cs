namespace Belsavel.Game
{
	/// <summary>
	/// Protobuf field numbers of AppLootDropMessage.
	/// </summary>
	public enum AppLootDropField
	{
		kBaseLootDrop = 1
	}
}

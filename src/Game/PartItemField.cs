namespace Belsavel.Game
{
	/// <summary>
	/// Protobuf field numbers of PartItemMessage.
	/// </summary>
	public enum PartItemField
	{
		kPartSourceItemId = 1
	}
}

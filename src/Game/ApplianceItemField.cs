namespace Belsavel.Game
{
	/// <summary>
	/// Protobuf field numbers of ApplianceItemMessage.
	/// </summary>
	public enum ApplianceItemField
	{
		kApplianceType = 1,
		kIsHidden = 2
	}
}

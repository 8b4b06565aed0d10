using Belsavel.Core.Protobuf;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The "CTAInfo" game-context model: the prefab of the call-to-action bubble shown for each
	/// state name (a CTAStateMachineBehaviour's ctaStateName).
	/// </summary>
	[System.Serializable]
	[ProtoContractTemplate]
	public class CTAInfoMessage : ProtobufDictionary<string, string>
	{
	}
}

using System;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's loot drops, in any order (the hook sorts them by priority).
	/// </summary>
	[Serializable]
	[ProtoContractTemplate]
	public class AppLootDropListMessage : ProtobufList<AppLootDropMessage> { }
}

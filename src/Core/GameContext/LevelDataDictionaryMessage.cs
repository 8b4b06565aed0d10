using System;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// Every puzzle level's definition by level id. Values are the game's level messages (each an
	/// ILevelDataMessage), stored as objects.
	/// </summary>
	[Serializable]
	[ProtoContractTemplate(true)]
	public class LevelDataDictionaryMessage : ProtobufDictionary<int, object>
	{
	}
}

using System;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// The user's progress by puzzle level id; a level has an entry once it is unlocked. Values are
	/// the game's progress messages (each an ILevelProgressMessage), stored as objects.
	/// </summary>
	[Serializable]
	[ProtoContractTemplate(true)]
	public class LevelProgressDictionaryMessage : ProtobufDictionary<int, object>
	{
	}
}

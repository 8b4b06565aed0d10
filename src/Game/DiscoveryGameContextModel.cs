/*
 * Stores, for each craft id, whether the player has discovered that recipe, as a game context
 * model over a bool dictionary.
 */
using System;

using Belsavel.Core;
using Belsavel.Core.Protobuf;


namespace Belsavel.Game
{
	[System.Serializable]
	[ProtoContractTemplate]
	public class DiscoveryDictionaryMessage : ProtobufDictionary<int, bool> { }

	public class DiscoveryGameContextModel : GameContextModel<DiscoveryDictionaryMessage, DiscoveryGameContextModel> {
    /// <summary>
    /// With no dictionary loaded, reads give false and writes are dropped; otherwise a read goes
    /// straight to the dictionary, so check ContainsKey first.
    /// </summary>
    public bool this[int craftId] {
      get {
        if (Data.data == null) {
          return false;
        }
        return Data.data[craftId];
      }
      set {
        if (Data.data == null) {
          return;
        }
        Data.data[craftId] = value;
      }
    }

    public bool ContainsKey(int craftId) {
      if (Data.data == null) {
        return false;
      }
      return Data.data.ContainsKey(craftId);
    }
	}
}

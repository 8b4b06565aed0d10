/*
 * Holds per-item cooking stage data from the game context, in a dictionary keyed by item id. Each
 * entry carries a description and four stage prefab names. CookingStageList wraps the dictionary
 * with an indexer, a key test, a LoadById that returns null for unknown ids, and access to all
 * values. CookingStageMessage.LoadById forwards to the list's singleton instance. Messages expose
 * their private fields only through getters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ProtoBuf;
using Belsavel.Core;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game {
  [System.Serializable]
  [ProtoContractTemplate]
  public class CookingStageDictionaryMessage : ProtobufDictionary<int, CookingStageMessage> { };

  public class CookingStageList : GameContextModel<CookingStageDictionaryMessage, CookingStageList> {
    /// <summary>
    /// Reads the underlying dictionary directly, so missing keys are not handled here; use LoadById
    /// when an id may be absent.
    /// </summary>
    public CookingStageMessage this[int itemId] {
      get {
        return Data.data[itemId];
      }
    }

    public bool ContainsKey(int itemId) {
      return Data.data.ContainsKey(itemId);
    }

    /// <summary>
    /// Checks the key first and returns null for an unknown id.
    /// </summary>
    public CookingStageMessage LoadById( int itemId ) {
      if (!Data.data.ContainsKey(itemId)) {
        return null;
      }
      return this[itemId];
    }

    public ICollection CookingStages {
      get {
        return Data.data.Values;
      }
    }
  }


  [ProtoContract]
  [System.Serializable]
  public class CookingStageMessage : ProtobufMessage {
    
    /// <summary>
    /// Each field number identifies its member in the protobuf data, so changing a number stops
    /// existing data from being read into that member.
    /// </summary>
    [ProtoMember(1, Name = "itemId")]
    [SerializeField]
    private
      int _itemId;
    
    [ProtoMember(2, Name = "description")]
    [SerializeField]
    private
      string _description;

    [ProtoMember(3, Name = "stage1")]
    [SerializeField]
    private
      string _stage1;

    [ProtoMember(4, Name = "stage2")]
    [SerializeField]
    private
      string _stage2;

    [ProtoMember(5, Name = "stage3")]
    [SerializeField]
    private
      string _stage3;

    [SerializeField]
    [ProtoMember(6, Name = "stage4")]
    private
      string _stage4;
    
    public CookingStageMessage() { }

    public static CookingStageMessage LoadById(  int itemId ) {
      return CookingStageList.Instance.LoadById( itemId );
    }

    public int ItemId          { get { return _itemId;      } }
    public string Description  { get { return _description; } }
    /// <summary>
    /// Prefab names, one for each of the cooking stages 1 to 4.
    /// </summary>
    public string PrefabNameStage1 { get { return _stage1;      } }
    public string PrefabNameStage2 { get { return _stage2;      } }
    public string PrefabNameStage3 { get { return _stage3;      } }
    public string PrefabNameStage4 { get { return _stage4;      } }
  }
}

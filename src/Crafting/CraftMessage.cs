/*
 * Protobuf contracts for crafts: a dictionary of crafts by id, and for each craft its product,
 * required parts, costs, level gate and maturity, plus an ordering by level.
 */
using System.Collections.Generic;
using Belsavel.Core.Protobuf;

namespace Belsavel.Crafting {
  /// <summary>
  /// Values are stored as object, so readers such as BaseCraftList cast them to their craft type.
  /// </summary>
  [System.Serializable]
  [ProtoContractTemplate(true)]
  public class CraftDictionaryMessage : ProtobufDictionary<int, object> {
  }


  [System.Serializable]
  [ProtoBuf.ProtoContract]
  public class CraftMessage : ProtobufMessage, System.IComparable {
    [ProtoBuf.ProtoMember(1)]
    public int craftId;

    [ProtoBuf.ProtoMember(2)]
    public CraftProductMessage product;

    /// <summary>
    /// Starts empty rather than null, so a newly constructed craft can be iterated without a null
    /// check.
    /// </summary>
    [ProtoBuf.ProtoMember(3)]
    public List<CraftPartMessage> parts = new List<CraftPartMessage>();

    [ProtoBuf.ProtoMember(4)]
    public string name;

    [ProtoBuf.ProtoMember(5)]
    public string detail;

    [ProtoBuf.ProtoMember(6)]
    public int minLevel;

    [ProtoBuf.ProtoMember(7)]
    public int maturity;

    [ProtoBuf.ProtoMember(8)]
    public int fertilizeCost;

    [ProtoBuf.ProtoMember(9)]
    public int cost;

    [ProtoBuf.ProtoMember(10)]
    public int favorCost;

    /// <summary>
    /// Builds a key from the id, e.g. craftId 12 gives "craft12".
    /// </summary>
    public string CraftKey {
      get { 
        return "craft" + craftId; 
      }
    }
    
    /// <summary>
    /// Orders by minLevel, then by craftId as a tiebreak: level 2 id 9 sorts before level 3 id 1,
    /// and level 2 id 4 sorts before level 2 id 9.
    /// </summary>
    public int CompareTo(object obj) {
      CraftMessage other = (CraftMessage)obj;
      
      int reqLevelCompare = minLevel.CompareTo(other.minLevel);
      if (reqLevelCompare != 0) { 
        return reqLevelCompare; 
      }
      
      return craftId.CompareTo(other.craftId);
    }

  }


  [System.Serializable]
  [ProtoBuf.ProtoContract]
  public class CraftPartMessage : ProtobufMessage {
    [ProtoBuf.ProtoMember(1)]
    public int itemId;

    [ProtoBuf.ProtoMember(2)]
    public int quantity;
  }


  [System.Serializable]
  [ProtoBuf.ProtoContract]
  public class CraftProductMessage : ProtobufMessage {
    [ProtoBuf.ProtoMember(1)]
    public int itemId;

    [ProtoBuf.ProtoMember(2)]
    public int quantity;

    [ProtoBuf.ProtoMember(3)]
    public int xp;
  }
}

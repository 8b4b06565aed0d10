/*
 * Protobuf and Unity-serialized settings for a grocer: its type, stock cap, display order, minimum
 * expansion count, and the text and image names for its NPC, locked message, guide and header.
 * Every value is read-only through a property. The numbers default to 0 and the strings to null.
 */
using ProtoBuf;

using UnityEngine;

using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
  [System.Serializable]
  [ProtoContract]
  public class GrocerItemMessage : ProtobufMessage
  {
    [SerializeField]
    [ProtoMember((int)GrocerItemField.kGrocerType, Name = @"grocerType")]
    private int _grocerType = 0;
    /// <summary>
    /// AppItemMessage.IsGrocerItemOfType compares this value for exact equality with the requested
    /// type.
    /// </summary>
    public int GrocerType { get { return _grocerType; } }

    [SerializeField]
    [ProtoMember((int)GrocerItemField.kMaxStock, Name = @"maxStock")]
    private int _maxStock = 0;
    public int MaxStock { get { return _maxStock; } }

    [SerializeField]
    [ProtoMember((int)GrocerItemField.kDisplayOrder, Name = @"displayOrder")]
    private int _displayOrder = 0;
    public int DisplayOrder { get { return _displayOrder; } }

    [SerializeField]
    [ProtoMember((int)GrocerItemField.kMinExpansionCount, Name = @"minExpansionCount")]
    private int _minExpansionCount = 0;
    public int MinExpansionCount { get { return _minExpansionCount; } }

    /// <summary>
    /// A base name from which NpcThumbFileName and NpcFullFileName build their file names.
    /// </summary>
    [ProtoMember((int)GrocerItemField.kNpcThumbnail, Name = @"npcThumbnail")]
    [SerializeField]
    private string _npcThumbnail;
    public string NpcThumbnail { get { return _npcThumbnail; } }

    [SerializeField]
    [ProtoMember((int)GrocerItemField.kLockedMessageHeader, Name = @"lockedMessageHeader")]
    private string _lockedMessageHeader;
    public string LockedMessageHeader { get { return _lockedMessageHeader; } }

    [SerializeField]
    [ProtoMember((int)GrocerItemField.kLockedMessageDescription, Name = @"lockedMessageDescription")]
    private string _lockedMessageDescription;
    public string LockedMessageDescription { get { return _lockedMessageDescription; } }

    [SerializeField]
    [ProtoMember((int)GrocerItemField.kGuideName, Name = @"guideName")]
    private string _guideName;
    public string GuideName { get { return _guideName; } }

    [ProtoMember((int)GrocerItemField.kGuideJob, Name = @"guideJob")]
    [SerializeField]
    private string _guideJob;
    public string GuideJob { get { return _guideJob; } }

    [ProtoMember((int)GrocerItemField.kHeaderThumbnail, Name = @"headerThumbnail")]
    [SerializeField]
    private string _headerThumbnail;
    public string HeaderThumbnail { get { return _headerThumbnail; } }

    /// <summary>
    /// Appends "_thumb.png" to the base name, so "baker" gives "baker_thumb.png". A null base name
    /// gives just "_thumb.png".
    /// </summary>
    public string NpcThumbFileName
    {
      get { 
        return string.Format("{0}_thumb.png", NpcThumbnail);
      }
    }

    /// <summary>
    /// Builds the full-size file name the same way, so "baker" gives "baker_full.png".
    /// </summary>
    public string NpcFullFileName {
      get { 
        return string.Format("{0}_full.png", NpcThumbnail);
      }
    }
  }
}

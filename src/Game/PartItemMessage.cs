/*
 * Protobuf and Unity-serialized record for a part item, holding a single source item id that
 * defaults to 0.
 */
using ProtoBuf;

using UnityEngine;

using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
  [System.Serializable]
  [ProtoContract]
  public class PartItemMessage : ProtobufMessage
  {
    [SerializeField]
    [ProtoMember((int)PartItemField.kPartSourceItemId, Name = @"partSourceItemId")]
    private int _partSourceItemId = 0;
    public int PartSourceItemId { get { return _partSourceItemId; } }
  }
}

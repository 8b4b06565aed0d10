/*
 * Protobuf record of an appliance's type and hidden flag. The type is stored as an int and cast to
 * ApplianceType on read, and enum casts accept any number unchanged.
 */
using ProtoBuf;

using UnityEngine;

using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
  [System.Serializable]
  [ProtoContract]
  public class ApplianceItemMessage : ProtobufMessage
  {
    [ProtoMember((int)ApplianceItemField.kApplianceType, Name = @"applianceType")]
    private int _applianceType = 0;
    public ApplianceType ApplianceType { get { return (ApplianceType)_applianceType; } }

    [ProtoMember((int)ApplianceItemField.kIsHidden)]
    public bool isHidden = false;
  }
}

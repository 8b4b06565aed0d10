/*
 * Protobuf wrapper around a BaseLootDropMessage that forwards comparison, validity checks and
 * reward lookup to the wrapped drop.
 */
using System;

using Belsavel.Core;
using Belsavel.Loot;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
  [System.Serializable]
  [ProtoContract]
  public class AppLootDropMessage : ProtobufMessage, IComparable, ILootDropMessage
  {
    [ProtoMember((int)AppLootDropField.kBaseLootDrop)]
    public BaseLootDropMessage              baseLootDrop;

    /// <summary>
    /// Casts obj directly, so any other type throws InvalidCastException. The ordering is entirely
    /// that of the base drops.
    /// </summary>
    public int CompareTo(object obj) {
      var compLootDrop = (AppLootDropMessage)obj;
      return this.baseLootDrop.CompareTo(compLootDrop.baseLootDrop);
    }

    public bool IsValid()
    {
      return this.baseLootDrop.IsValid();
    }

    public ILootDropRewardMessage GetLootDropReward()
    {
      return this.baseLootDrop.GetLootDropReward();
    }

    public BaseLootDropMessage BaseLootDrop()
    {
      return baseLootDrop;
    }
  }
}

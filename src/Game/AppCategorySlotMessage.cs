/*
 * Protobuf and Unity-serialized category slot that wraps a base CategorySlotMessage and adds an
 * optional explicit list of item ids. LoadById resolves a slot through the AppCategorySlotList
 * singleton.
 */
using System.Collections.Generic;

using ProtoBuf;

using UnityEngine;

using Belsavel.Core.Protobuf;
using Belsavel.Market;

namespace Belsavel.Game
{
  [System.Serializable]
  [ProtoContract]
  public class AppCategorySlotMessage : ProtobufMessage, ICategorySlotMessage
  {
    [SerializeField]
    [ProtoMember((int)AppCategorySlotField.kBaseCategorySlot, Name = @"baseCategorySlot")]
    private CategorySlotMessage           _baseCategorySlot     = null;
    [ProtoMember((int)AppCategorySlotField.kItemIds)]
    public List<int>                      itemIds               = null;
    public CategorySlotMessage BaseCategorySlot { get { return _baseCategorySlot; } }

    /// <summary>
    /// Reads through BaseCategorySlot, so it needs the base slot to be present.
    /// </summary>
    public int[] Category { get { return BaseCategorySlot.category; } }

    /// <summary>
    /// The id goes straight to LoadByIndex, so it is treated as the slot's index.
    /// </summary>
    public static AppCategorySlotMessage LoadById(int categoryId)
    {
      return Singleton<AppCategorySlotList>.Instance.LoadByIndex(categoryId);
    }
  }
}

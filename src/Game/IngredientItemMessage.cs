/*
 * Protobuf and Unity-serialized ingredient settings: a type bit mask, a build maturity and a build
 * fertilize cost, each defaulting to 0.
 */
using ProtoBuf;

using UnityEngine;

using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
  [System.Serializable]
  [ProtoContract]
  public class IngredientItemMessage : ProtobufMessage
  {
    /// <summary>
    /// AppItemMessage.IsIngredientForGrocer ANDs this mask with a grocer type, so a mask of 0
    /// matches no grocer.
    /// </summary>
    [SerializeField]
    [ProtoMember((int)IngredientField.kIngredientTypeMask, Name = @"ingredientTypeMask")]
    private int _ingredientTypeMask = 0;
    public int IngredientTypeMask { get { return _ingredientTypeMask; } }

    [ProtoMember((int)IngredientField.kBuildMaturity, Name = @"buildMaturity")]
    [SerializeField]
    private int _buildMaturity = 0;
    public int BuildMaturity { get { return _buildMaturity; } }

    [SerializeField]
    [ProtoMember((int)IngredientField.kBuildFertilizeCost, Name = @"buildFertilizeCost")]
    private int _buildFertilizeCost = 0;
    public int BuildFertilizeCost { get { return _buildFertilizeCost; } }
  }
}

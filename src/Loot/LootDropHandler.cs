/*
 * Shows a reward by creating a new empty GameObject at the given position and passing it as the
 * source to InteractiveRewardManager.Show.
 */
using System;
using UnityEngine;
using Belsavel.Core;
using Belsavel.CellBoard;
using Belsavel.Rewards;

namespace Belsavel.Loot
{
  [Serializable]
  public class LootDropHandler : ILootDropHandler
  {
    public void ApplyReward(IRewardDescriptor reward, Vector3 position)
    {
      GameObject source = new GameObject();
      source.transform.position = position;
      Singleton<InteractiveRewardManager>.Instance.Show(reward, source);
    }
  }
}

/*
 * Base for singletons that derive a filtered view of the craft list, rebuilding it on Awake and
 * whenever a game-context update touches the "Crafts" key.
 */
using System.Collections;
using System.Collections.Generic;
using Belsavel.Core.GameContext;
using UnityEngine;

namespace Belsavel.Crafting {
  public abstract class FilteredCraftList<T> : Singleton<T> where T : MonoBehaviour {
    protected abstract void ReloadData();

    protected virtual void Awake() {
      GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
      ReloadData();
    }

    protected override void OnDestroy() {
      base.OnDestroy();
      // Unsubscribes so the static event no longer holds this destroyed instance.
      GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
    }

    protected virtual ICollection GetFilteredCraftList() {
      return CraftList.Instance.Crafts;
    }

    private void HandleGameContextUpdated(Dictionary<string, object> keys) {
      if (!keys.ContainsKey("Crafts")) return;
      ReloadData();
    }
  }
}

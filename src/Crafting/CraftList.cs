/*
 * The concrete singleton craft list, keyed by id, of ICraftMessage entries.
 */
using UnityEngine;

namespace Belsavel.Crafting {
  public class CraftList : BaseCraftList<ICraftMessage, CraftList> {
  }
}

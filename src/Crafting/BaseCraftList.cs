/*
 * Gives typed, id-keyed access to the craft dictionary stored as game-context data, casting each
 * stored object to T on read.
 */
using System.Collections;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Crafting {
  public abstract class BaseCraftList<T, S> : GameContextModel<CraftDictionaryMessage, S> where S : MonoBehaviour where T : ICraftMessage {
    public T this[int craftId] {
      get {
        return (T)Data.data[craftId];
      }
    }


    public bool ContainsKey(int craftId) {
      return Data.data.ContainsKey(craftId);
    }


    /// <summary>
    /// Unlike the indexer, checks the key first and returns default(T) for an unknown id.
    /// </summary>
    public T LoadById(int craftId) {
      if (!Data.data.ContainsKey(craftId)) return default(T);
      return this[craftId];
    }


    public ICollection Crafts {
      get {
        return Data.data.Values;
      }
    }
  }
}

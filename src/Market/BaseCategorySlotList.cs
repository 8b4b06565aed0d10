using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Belsavel.Core;

namespace Belsavel.Market
{
    /// <summary>
    /// Typed view over the game-context dictionary of shop slots, keyed by slot index. Values are
    /// cast to T on read.
    /// </summary>
    public abstract class BaseCategorySlotList<T, S> : GameContextModel<CategorySlotDictionaryMessage, S> where S : MonoBehaviour where T : ICategorySlotMessage
    {
        /// <summary>
        /// Throws on an unknown index; LoadByIndex gives null instead.
        /// </summary>
        public T this[int slotIndex]
        {
            get { return (T)Data.data[slotIndex]; }
        }

        public T LoadByIndex(int slotIndex)
        {
            if (!Data.data.ContainsKey(slotIndex))
            {
                return default(T);
            }
            return this[slotIndex];
        }

        /// <summary>
        /// Every slot in index order, as a new list.
        /// </summary>
        public List<T> CategorySlots
        {
            get
            {
                return Data.data.OrderBy(pair => pair.Key).Select(pair => (T)pair.Value).ToList();
            }
        }
    }
}

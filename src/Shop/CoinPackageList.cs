/*
 * An abstract game-context model giving typed access to coin package messages stored in an
 * int-keyed dictionary. The indexer casts the stored object to T, while LoadById first checks the
 * key and returns default(T) for an unknown id. Enumeration walks the stored package values.
 */
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Shop;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Shop
{
    public abstract class CoinPackageList<T, S> : GameContextModel<CoinPackageDictionaryMessage, S>
        where T : ICoinPackageMessage
        where S : MonoBehaviour, IEnumerable
    {
        public T this[int itemId]
        {
            get { return (T)Data.data[itemId]; }
        }

        public bool ContainsKey(int itemId)
        {
            return Data.data.ContainsKey(itemId);
        }

        public T LoadById(int itemId)
        {
            if (!Data.data.ContainsKey (itemId)) 
            {
                return default(T); 
            }
            return this[itemId];
        }

        public IEnumerator GetEnumerator()
        {
            return CoinPackages.GetEnumerator();
        }

        public ICollection CoinPackages
        {
            get { return Data.data.Values; }
        }
    }
}

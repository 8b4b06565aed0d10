/*
 * Gives indexed, null-tolerant access to the saved grocer data held by the game context model. One
 * index returns a grocer's table, two indices return one ingredient record, and enumeration yields
 * each grocer's table.
 */
using System.Collections;
using System.Collections.Generic;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
    public class UserGrocerItemDictionary : GameContextModel<UserGrocerDictionaryMessage, UserGrocerItemDictionary>, IEnumerable<UserGrocerMessage>
    {
        IEnumerator IEnumerable.GetEnumerator()
        {
            return Data.data.Values.GetEnumerator();
        }

        public UserGrocerMessage this[int grocerId]
        {
            get
            {
                // A missing grocer gives null instead of throwing KeyNotFoundException; the setter
                // adds a grocer or replaces it.
                if (!Data.data.ContainsKey(grocerId))
                { 
                    return null;
                }
                return Data.data[grocerId];
            }
            set
            {
                Data.data[grocerId] = value;
            }
        }

        public UserGrocerItemMessage this[int grocerId, int ingredientId]
        {
            get
            {
                UserGrocerMessage grocerElementDictionary = this[grocerId];

                // Null when either the grocer or the ingredient is missing.
                if (grocerElementDictionary == null || !grocerElementDictionary.data.ContainsKey(ingredientId))
                {
                    return null;
                }

                return grocerElementDictionary.data[ingredientId];
            }
        }

        public bool ContainsKey(int grocerId)
        {
            return Data.data.ContainsKey(grocerId);
        }

        public IEnumerator<UserGrocerMessage> GetEnumerator()
        {
            return Data.data.Values.GetEnumerator();
        }
    }

}

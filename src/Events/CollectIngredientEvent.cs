/*
 * Represents a collected-ingredient event that carries an item id and a quantity and reports a
 * fixed identifier; callers either build one with values or reuse a single lazily created shared
 * instance.
 */
using System;
using Belsavel.Core;

namespace Belsavel.Events
{
    class CollectIngredientEvent : IItemMatchable, IEvent
    {
        private static CollectIngredientEvent _sharedEvent;
        
        public CollectIngredientEvent() 
        {
        }
        
        /// <summary>
        /// Quantity defaults to 1 when only the ingredient id is given.
        /// </summary>
        public CollectIngredientEvent(int ingredientId) : this(ingredientId, 1)
        {
        }
        
        public CollectIngredientEvent(int ingredientId, int quantity)
        {
            ItemId = ingredientId;
            Quantity = quantity;
        }
        
        private static System.Object _lock = new System.Object();
        
        public int ItemId { get; set; }
        
        public int Quantity { get; set; }
        
        /// <summary>
        /// The instance is created once with ItemId and Quantity 0, and values set on it remain for
        /// every later caller.
        /// </summary>
        public static CollectIngredientEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new CollectIngredientEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "CollectedIngredient";
        }
    }
}

/*
 * Represents an item-purchase event that holds the purchased item id and a fixed identifier, with
 * one lazily created shared instance.
 */
using System;
using Belsavel.Core;

namespace Belsavel.Events
{
    class PurchaseItemEvent : IItemMatchable, IEvent
    {
        private static PurchaseItemEvent _sharedEvent;
        
        public PurchaseItemEvent() 
        {
        }
        
        public PurchaseItemEvent(int itemId)
        {
            ItemId = itemId;
        }
        
        private static System.Object _lock = new System.Object();
        
        public int ItemId { get; set; }
        
        /// <summary>
        /// Null is checked again inside the lock, so a caller that waited reuses the instance
        /// another caller just made; ItemId starts at 0.
        /// </summary>
        public static PurchaseItemEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new PurchaseItemEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "PurchaseItem";
        }
    }
}

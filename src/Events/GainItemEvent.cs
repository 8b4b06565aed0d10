using System;
using Belsavel.Core;

namespace Belsavel.Events
{
    /// <summary>
    /// Reports which item the player gained and how many under "GainItem".
    /// </summary>
    class GainItemEvent : IItemMatchable, IEvent
    {
        private static GainItemEvent _sharedEvent;
        
        public GainItemEvent() 
        {
        }
        
        public GainItemEvent(int itemId, int quantity)
        {
            ItemId = itemId;
            Quantity = quantity;
        }
        
        private static System.Object _lock = new System.Object();
        
        public int ItemId { get; set; }
        
        public int Quantity { get; set; }
        
        /// <summary>
        /// Returns one instance shared by all callers, created once under the lock. Listeners
        /// attach and detach with it; its ItemId and Quantity mean nothing there.
        /// </summary>
        public static GainItemEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new GainItemEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "GainItem";
        }
    }
}

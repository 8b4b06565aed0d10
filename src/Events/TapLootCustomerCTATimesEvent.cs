using System;
using Belsavel.Core;

namespace Belsavel.Events
{
    /// <summary>
    /// Reports a tap on a loot customer's call to action under "TapLootCustomerCTATimes". ItemId is
    /// the customer's item id.
    /// </summary>
    class TapLootCustomerCTATimesEvent : IItemMatchable, IEvent
    {
        private static TapLootCustomerCTATimesEvent _sharedEvent;
        
        public TapLootCustomerCTATimesEvent() 
        {
        }
        
        public TapLootCustomerCTATimesEvent(int customerItemId)
        {
            ItemId = customerItemId;
        }
        
        private static System.Object _lock = new System.Object();
        
        public int ItemId { get; set; }
        
        /// <summary>
        /// Returns one instance shared by all callers, created once under the lock. Listeners
        /// attach and detach with it; its ItemId means nothing there.
        /// </summary>
        public static TapLootCustomerCTATimesEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new TapLootCustomerCTATimesEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "TapLootCustomerCTATimes";
        }
    }
}

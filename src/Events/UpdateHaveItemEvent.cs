using System;
using Belsavel.Core;

namespace Belsavel.Events
{
    /// <summary>
    /// Reports that the player now owns an item (a cell finished building) under "UpdateHaveItem".
    /// </summary>
    class UpdateHaveItemEvent : IItemMatchable, IEvent
    {
        private static UpdateHaveItemEvent _sharedEvent;
        
        public UpdateHaveItemEvent() 
        {
        }
        
        public UpdateHaveItemEvent(int itemId)
        {
            ItemId = itemId;
        }
        
        private static System.Object _lock = new System.Object();
        
        public int ItemId { get; set; }
        
        /// <summary>
        /// Returns one instance shared by all callers, created once under the lock. Listeners
        /// attach and detach with it; its ItemId means nothing there.
        /// </summary>
        public static UpdateHaveItemEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new UpdateHaveItemEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "UpdateHaveItem";
        }
    }
}

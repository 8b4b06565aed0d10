using System;
using Belsavel.Core;

namespace Belsavel.Events
{
    /// <summary>
    /// Reports the id of an item placed on the board under "PlaceItem".
    /// </summary>
    class PlaceItemEvent : IItemMatchable, IEvent
    {
        private static PlaceItemEvent _sharedEvent;
        
        public PlaceItemEvent() 
        {
        }
        
        public PlaceItemEvent(int itemId)
        {
            ItemId = itemId;
        }
        
        private static System.Object _lock = new System.Object();
        
        public int ItemId { get; set; }
        
        /// <summary>
        /// Returns one instance shared by all callers, created once under the lock. Listeners
        /// attach and detach with it; its ItemId means nothing there.
        /// </summary>
        public static PlaceItemEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new PlaceItemEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "PlaceItem";
        }
    }
}

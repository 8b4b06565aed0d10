using System;
using Belsavel.Core;

namespace Belsavel.Events
{
    /// <summary>
    /// Reports the item id of the cell a craft was started on, under "StartCraftWithItemId".
    /// </summary>
    class StartCraftWithItemIdEvent : IItemMatchable, IEvent
    {
        private static StartCraftWithItemIdEvent _sharedEvent;
        
        public StartCraftWithItemIdEvent() 
        {
        }
        
        public StartCraftWithItemIdEvent(int itemId)
        {
            ItemId = itemId;
        }
        
        private static System.Object _lock = new System.Object();
        
        public int ItemId { get; set; }
        
        /// <summary>
        /// Returns one instance shared by all callers, created once under the lock. Listeners
        /// attach and detach with it; its ItemId means nothing there.
        /// </summary>
        public static StartCraftWithItemIdEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new StartCraftWithItemIdEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "StartCraftWithItemId";
        }
    }
}

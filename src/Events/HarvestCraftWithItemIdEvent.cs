using System;
using Belsavel.Core;

namespace Belsavel.Events
{
    /// <summary>
    /// Reports the item id of the cell a craft was harvested from, under
    /// "HarvestCraftWithItemId".
    /// </summary>
    class HarvestCraftWithItemIdEvent : IItemMatchable, IEvent
    {
        private static HarvestCraftWithItemIdEvent _sharedEvent;
        
        public HarvestCraftWithItemIdEvent() 
        {
        }
        
        public HarvestCraftWithItemIdEvent(int itemId)
        {
            ItemId = itemId;
        }
        
        private static System.Object _lock = new System.Object();
        
        public int ItemId { get; set; }
        
        /// <summary>
        /// Returns one instance shared by all callers, created once under the lock. Listeners
        /// attach and detach with it; its ItemId means nothing there.
        /// </summary>
        public static HarvestCraftWithItemIdEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new HarvestCraftWithItemIdEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "HarvestCraftWithItemId";
        }
    }
}

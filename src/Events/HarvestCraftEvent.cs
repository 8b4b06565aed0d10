using System;

namespace Belsavel.Events
{
    /// <summary>
    /// Reports the craft id of a craft that was harvested, under "HarvestCraft".
    /// </summary>
    class HarvestCraftEvent : IEvent
    {
        private static HarvestCraftEvent _sharedEvent;
        
        public HarvestCraftEvent() 
        {
        }
        
        public HarvestCraftEvent(int craftId)
        {
            CraftId = craftId;
        }
        
        private static System.Object _lock = new System.Object();
        
        public int CraftId { get; set; }
        
        /// <summary>
        /// Returns one instance shared by all callers, created once under the lock. Listeners
        /// attach and detach with it; its CraftId means nothing there.
        /// </summary>
        public static HarvestCraftEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new HarvestCraftEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "HarvestCraft";
        }
    }
}

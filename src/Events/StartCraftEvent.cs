using System;

namespace Belsavel.Events
{
    /// <summary>
    /// Reports the craft id of a craft that was started, under "StartCraft".
    /// </summary>
    class StartCraftEvent : IEvent
    {
        private static StartCraftEvent _sharedEvent;
        
        public StartCraftEvent() 
        {
        }
        
        public StartCraftEvent(int craftId)
        {
            CraftId = craftId;
        }
        
        private static System.Object _lock = new System.Object();
        
        public int CraftId { get; set; }
        
        /// <summary>
        /// Returns one instance shared by all callers, created once under the lock. Listeners
        /// attach and detach with it; its CraftId means nothing there.
        /// </summary>
        public static StartCraftEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new StartCraftEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "StartCraft";
        }
    }
}

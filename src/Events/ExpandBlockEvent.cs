using System;

namespace Belsavel.Events
{
    /// <summary>
    /// Reports a committed board expansion by its expansion id under "ExpandBlock".
    /// </summary>
    class ExpandBlockEvent : IEvent
    {
        private static ExpandBlockEvent _sharedEvent;
        
        public ExpandBlockEvent() 
        {
        }
        
        public ExpandBlockEvent(int expansionId)
        {
            ExpansionId = expansionId;
        }
        
        private static System.Object _lock = new System.Object();
        
        public int ExpansionId { get; set; }
        
        /// <summary>
        /// Returns one instance shared by all callers, created once under the lock. Listeners
        /// attach and detach with it; its ExpansionId means nothing there.
        /// </summary>
        public static ExpandBlockEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new ExpandBlockEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "ExpandBlock";
        }
    }
}

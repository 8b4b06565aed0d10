using System;

namespace Belsavel.Events
{
    /// <summary>
    /// Reports an item upgrade under "UpgradeItem". It carries nothing: listeners only count it.
    /// </summary>
    class UpgradeItemEvent : IEvent
    {
        private static UpgradeItemEvent _sharedEvent;
        
        public UpgradeItemEvent() 
        {
        }
        
        private static System.Object _lock = new System.Object();
        
        /// <summary>
        /// Returns one instance shared by all callers, created once under the lock.
        /// </summary>
        public static UpgradeItemEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new UpgradeItemEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "UpgradeItem";
        }
    }
}

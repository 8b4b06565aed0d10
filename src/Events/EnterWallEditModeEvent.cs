using System;
using Belsavel.Core;

namespace Belsavel.Events
{
    /// <summary>
    /// Asks for wall edit mode with the wall item the player picked in the shop, under
    /// "EnterWallEditMode".
    /// </summary>
    class EnterWallEditModeEvent : IItemMatchable, IEvent
    {
        private static EnterWallEditModeEvent _sharedEvent;
        
        public EnterWallEditModeEvent() 
        {
        }
        
        public EnterWallEditModeEvent(int itemId)
        {
            ItemId = itemId;
        }
        
        private static System.Object _lock = new System.Object();
        
        public int ItemId { get; set; }
        
        /// <summary>
        /// Returns one instance shared by all callers, created once under the lock. Listeners
        /// attach and detach with it; its ItemId means nothing there.
        /// </summary>
        public static EnterWallEditModeEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new EnterWallEditModeEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "EnterWallEditMode";
        }
    }
}

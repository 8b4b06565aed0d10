using System;
using Belsavel.Core;
using Belsavel.CellBoard;

namespace Belsavel.Events
{
    /// <summary>
    /// Asks for a wall decoration of the given item to be created, under "InstantiateWallDecoItem".
    /// The listener that creates it hands the new block to OnInstantiated.
    /// </summary>
    class InstantiateWallDecoItemEvent : IItemMatchable, IEvent
    {
        private static InstantiateWallDecoItemEvent _sharedEvent;
        
        public InstantiateWallDecoItemEvent() 
        {
        }
        
        public InstantiateWallDecoItemEvent(int itemId, Action<WallDecoBlock> onInstantiated)
        {
            ItemId = itemId;
            OnInstantiated = onInstantiated;
        }
        
        private static System.Object _lock = new System.Object();
        
        public int ItemId { get; set; }
        
        public Action<WallDecoBlock> OnInstantiated { get; set; }
        
        /// <summary>
        /// Returns one instance shared by all callers, created once under the lock. Listeners
        /// attach and detach with it; its ItemId and OnInstantiated mean nothing there.
        /// </summary>
        public static InstantiateWallDecoItemEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new InstantiateWallDecoItemEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "InstantiateWallDecoItem";
        }
    }
}

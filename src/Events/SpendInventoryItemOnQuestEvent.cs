using System;
using Belsavel.Core;

namespace Belsavel.Events
{
    /// <summary>
    /// Reports stored items spent on one task of one quest under "SpendInventoryItemOnQuest".
    /// questId and taskIndex name the task the items go to; ItemId mirrors itemId so item
    /// matching sees the spent item.
    /// </summary>
    class SpendInventoryItemOnQuestEvent : IItemMatchable, IEvent
    {
        private static SpendInventoryItemOnQuestEvent _sharedEvent;
        
        public int itemId;
        public int itemQuantity;
        public int questId;
        public int taskIndex;
        
        public SpendInventoryItemOnQuestEvent() 
        {
        }
        
        public SpendInventoryItemOnQuestEvent(int itemId, int itemQuantity, int questId, int taskIndex)
        {
            this.itemId = itemId;
            this.itemQuantity = itemQuantity;
            this.questId = questId;
            this.taskIndex = taskIndex;
        }
        
        private static System.Object _lock = new System.Object();
        
        /// <summary>
        /// Read-only. To change it, set itemId.
        /// </summary>
        public int ItemId {
            get {
                return itemId;
            }
        }
        
        /// <summary>
        /// Returns one instance shared by all callers, created once under the lock. Listeners
        /// attach and detach with it; its fields mean nothing there.
        /// </summary>
        public static SpendInventoryItemOnQuestEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new SpendInventoryItemOnQuestEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "SpendInventoryItemOnQuest";
        }
    }
}

using System;

namespace Belsavel.Events
{
    /// <summary>
    /// Reports coins spent on one task of one quest under "SpendCoinsOnQuest". questId and
    /// taskIndex name the task the coins go to.
    /// </summary>
    class SpendCoinsOnQuestEvent : IEvent
    {
        private static SpendCoinsOnQuestEvent _sharedEvent;
        
        public int coinQuantity;
        public int questId;
        public int taskIndex;
        
        public SpendCoinsOnQuestEvent() 
        {
        }
        
        public SpendCoinsOnQuestEvent(int coinQuantity, int questId, int taskIndex)
        {
            this.coinQuantity = coinQuantity;
            this.questId = questId;
            this.taskIndex = taskIndex;
        }
        
        private static System.Object _lock = new System.Object();
        
        /// <summary>
        /// Returns one instance shared by all callers, created once under the lock. Listeners
        /// attach and detach with it; its fields mean nothing there.
        /// </summary>
        public static SpendCoinsOnQuestEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new SpendCoinsOnQuestEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "SpendCoinsOnQuest";
        }
    }
}

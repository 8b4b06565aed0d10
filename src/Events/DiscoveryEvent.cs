/*
 * Represents a learned-discovery event with a discovery id and a fixed identifier, plus one lazily
 * created shared instance that callers reuse.
 */
using System;
using Belsavel.Core;

namespace Belsavel.Events
{
    class DiscoveryEvent : IItemMatchable, IEvent
    {
        private static DiscoveryEvent _sharedEvent;
        
        public DiscoveryEvent() 
        {
        }
        
        public DiscoveryEvent(int discoveryId)
        {
            DiscoveryId = discoveryId;
        }
        
        private static System.Object _lock = new System.Object();
        
        public int DiscoveryId { get; set; }

        /// <summary>
        /// Read-only alias of DiscoveryId, so the discovery id serves as the item id when the event
        /// is matched as an item.
        /// </summary>
        public int ItemId {
            get {
                return DiscoveryId;
            }
        }
        
        /// <summary>
        /// The instance is created once, with DiscoveryId 0, on the first call.
        /// </summary>
        public static DiscoveryEvent GetSharedEvent()
        {
            if (_sharedEvent == null)
            {
                lock (_lock)
                {
                    if (_sharedEvent == null)
                    {
                        _sharedEvent = new DiscoveryEvent();
                    }
                }
            }

            return _sharedEvent;
        }

        public string GetEventIdentifier()
        {
            return "LearnedDiscovery";
        }
    }
}

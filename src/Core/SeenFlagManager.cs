using UnityEngine;

namespace Belsavel.Core
{
    // This class handles seen flags, which let us know if this is the first time
    // you've gotten an item or seen a quest.
    public class SeenFlagType
    {
        readonly string _name;
    
        SeenFlagType (string name) 
        { 
            _name = name;
        }
        
        /// <summary>
        /// The prefix keeps item and quest flags with the same identifier apart, e.g. "seenItem_42"
        /// and "seenQuest_42".
        /// </summary>
        public static readonly SeenFlagType Item = new SeenFlagType("seenItem_");
        public static readonly SeenFlagType Quest = new SeenFlagType("seenQuest_");

        public override string ToString()
        {
            return _name;
        }
    }
    
    public static class SeenFlagManager
    {

        public static bool HasSeen(string identifier, SeenFlagType type)
        {
            // A key that was never set reads as 0, so unseen is the default.
            return (PlayerPrefs.GetInt(type.ToString() + identifier) != 0);
        }

        public static void MarkSeen(string identifier, SeenFlagType type, bool hasSeen = true)
        {
            PlayerPrefs.SetInt(type.ToString() + identifier, (hasSeen ? 1 : 0));
        }
    }
}

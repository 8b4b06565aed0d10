using UnityEngine;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.GameContext;

namespace Belsavel.Game
{
    public class UserLevelManager : MonoBehaviour
    {
        private const string kLevelScheduleName = "LevelSchedule";
        private const string kUserInfoName = "UserInfo";
        private const string kFeatureName = "UserInfo";

        public delegate void UserLevelChanged(int level);

        public static event UserLevelChanged OnUserLevelChanged = delegate(int level) {};

        /// <summary>
        /// Cached values used to detect level changes between experience updates.
        /// </summary>
        int _experience;
        int _level;

        void Awake()
        {
            GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
            UserInfo.OnUserInfoChanged += HandleOnUserInfoChanged;
        }

        void OnDestroy()
        {
            GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
            UserInfo.OnUserInfoChanged -= HandleOnUserInfoChanged;
        }

        private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
        {
            // A context reload resyncs the cache without raising the event, so loaded data never
            // pops a level-up dialog.
            if (updatedKeys.ContainsKey(kUserInfoName) || updatedKeys.ContainsKey(kLevelScheduleName))
            {
                _level = Singleton<UserInfo>.Instance.Level;
                _experience = Singleton<UserInfo>.Instance.Experience;
            }
        }
        
        private void HandleOnUserInfoChanged(UserInfo.UserInfoKeyType keyUpdated)
        {
            // Only experience changes can move the level. Other UserInfo changes are ignored.
            if (keyUpdated != UserInfo.UserInfoKeyType.Experience) return;
            _experience = Singleton<UserInfo>.Instance.Experience;
            int level = Singleton<LevelScheduleManager>.Instance.GetLevelForExperience(Singleton<UserInfo>.Instance.Experience);
            
            if (level != _level)
            {
                bool suppress = false;
                // Drops, a first level from 0, and negative XP all update the level silently.
                if (level < _level || _level <= 0 || _experience < 0)
                {
                    // This is a transition, like:
                    // user has no level and XP, backend says 10 XP, so _level == 0 and level == 1  
                    // or user has no level and XP, backend says -1 XP (they logged out while couple XP)
                    // or backend gave us our same XP but the level went down probably because they are testing
                    // against a lower level xp schedule
                    suppress = true;
                }
                
                // The cache is updated before writing UserInfo.Level, so anything triggered by
                // that write sees no change.
                _level = level;
                // This will trigger new save to the level in userinfo, with the rest of userinfo record.
                // Careful, that will see new level transition!
                Singleton<UserInfo>.Instance.Level = level;

                // Listeners run after UserInfo.Level holds the new value, which the level-up
                // dialog reads.
                if (!suppress)
                {
                    OnUserLevelChanged(level);
                }
            }       
        }
    }
}

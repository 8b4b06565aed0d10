/*
 * Asks the quest manager to post a quest map update whenever the user's level changes. It
 * subscribes to the static user-info change event in Awake and unsubscribes in OnDestroy, so a
 * destroyed component is never called.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Quests
{
    public class QuestUserLevelListener : MonoBehaviour
    {
        private void Awake()
        {
            UserInfo.OnUserInfoChanged += this.HandleOnUserInfoChanged;
        }

        private void OnDestroy()
        {
            UserInfo.OnUserInfoChanged -= this.HandleOnUserInfoChanged;
        }

        private void HandleOnUserInfoChanged(UserInfo.UserInfoKeyType keyUpdated)
        {
            if (keyUpdated == UserInfo.UserInfoKeyType.Level)
            {
                Singleton<QuestManager>.Instance.PostQuestMapUpdate();
            }
        }
    }
}

/*
 * Wraps the loaded user info and exposes its id, level, experience, cash, favor amount, happiness,
 * sound and notification settings and unlocked item ids as properties. Setters for level,
 * experience, cash and favor amount write straight into the data and raise the static
 * OnUserInfoChanged event with the matching key type. Sound setters instead queue a settings
 * change event, and the notification setter does both. Apart from WasBootstrapped, every member
 * dereferences Data.UserInfo directly, so it throws when IsAvailable is false.
 */
using UnityEngine;
using System.Collections.Generic;
using Belsavel.Core.GameContext;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core;

namespace Belsavel.Core
{
	public class UserInfo : GameContextModel<IUserInfoMessage,UserInfo>
	{
		public delegate void UserInfoChanged(UserInfoKeyType keyType);
		public enum UserInfoKeyType {
			Default,
			Level,
			Experience,
			Cash,
			FavorAmount,
			Notifications
		}

		/// <summary>
		/// Starts with an empty handler so raising the event needs no null check.
		/// </summary>
		public static event UserInfoChanged OnUserInfoChanged = delegate(UserInfoKeyType keyType) {
		};
		
		public bool WasBootstrapped {
			get {
				// True when data is loaded but the user id is zero or negative; for example, id 0
				// gives true and id 42 gives false.
				return IsAvailable() && !(Data.UserInfo.id > 0);
			}
		}

		public int Id {
			get {
				return Data.UserInfo.id;
			}
		}
		
		public string MobId {
			get {
				return Data.UserInfo.mobId;
			}
		}

		public int Level {
			get {
				return Data.UserInfo.level;
			}
			set {
				Data.UserInfo.level = value;
				OnUserInfoChanged (UserInfoKeyType.Level);
			}
		}

		public int Experience {
			get {
				return Data.UserInfo.experience;
			}
			set {
				Data.UserInfo.experience = value;
				OnUserInfoChanged (UserInfoKeyType.Experience);
			}
		}

		public int Cash {
			get {
				return Data.UserInfo.cash;
			}
			set {
				Data.UserInfo.cash = value;
				OnUserInfoChanged (UserInfoKeyType.Cash);
			}
		}
		
		public int FavorAmount {
			get {
				return Data.UserInfo.favorAmount;
			}
			set {
				Data.UserInfo.favorAmount = value;
				OnUserInfoChanged(UserInfoKeyType.FavorAmount);
			}
		}
		
		public bool EffectsSoundEnabled {
			get {
				return Data.UserInfo.settings.soundSettings.isEffectsSoundEnabled;
			}
			set {
				Data.UserInfo.settings.soundSettings.isEffectsSoundEnabled = value;
				// The queued event carries the whole sound settings object, so both sound flags go
				// with it.
				SoundSettingsChangeEventMessage changeEvent = new SoundSettingsChangeEventMessage(Data.UserInfo.settings.soundSettings);
				changeEvent.QueueEvent ();
			}
		}
		
		public bool MusicSoundEnabled {
			get {
				return Data.UserInfo.settings.soundSettings.isMusicSoundEnabled;
			}
			set {
				Data.UserInfo.settings.soundSettings.isMusicSoundEnabled = value;
				SoundSettingsChangeEventMessage changeEvent = new SoundSettingsChangeEventMessage(Data.UserInfo.settings.soundSettings);
				changeEvent.QueueEvent ();
			}
		}

		public bool AllLocalNotificationEnabled {
			get {
				// A missing notification settings object reads as false.
				if (Data.UserInfo.settings.notificationSettings == null) {
					return false;
				}
				return Data.UserInfo.settings.notificationSettings.isAllLocalNotificationEnabled;
			}
			set {
				Data.UserInfo.settings.notificationSettings.isAllLocalNotificationEnabled = value;
				NotificationSettingsChangeEventMessage changeEvent = new NotificationSettingsChangeEventMessage(Data.UserInfo.settings.notificationSettings);
				changeEvent.QueueEvent ();
				OnUserInfoChanged (UserInfoKeyType.Notifications);
			}
		}

		public int Happiness {
			get {
				return Data.UserInfo.happiness;
			}
		}
		
		public List<string> UnlockedItemIds {
			get {
				return Data.UserInfo.unlockedItemIds;
			}
		}
		
		public void UnlockItem(string key) {
			// Checking first keeps each key in the list at most once when added through this
			// method.
			if (!HasUnlockedItem(key)) {
				Data.UserInfo.unlockedItemIds.Add(key);
			}
		}
		
		public bool HasUnlockedItem(string key) {
			return Data.UserInfo.unlockedItemIds.Contains(key);
		}
		
		public override bool IsAvailable() {
			// Also requires the nested UserInfo, so Data.UserInfo reads do not hit null when this
			// returns true.
			return Data != null && Data.UserInfo != null;
		}
	}
}

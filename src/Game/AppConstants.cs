/*
 * Wraps the loaded constants message and exposes each value as a read-only property on the
 * AppConstants singleton. AppConstantsMessage is the protobuf contract: its ProtoMember numbers,
 * not field order, identify each value in serialized data. Only MinCameraZoom and MaxCameraZoom
 * tolerate a missing Data by returning 0; every other property dereferences Data directly.
 */
using System;
using System.Collections.Generic;

using Belsavel.Core;
using Belsavel.Core.AppConstants;
using Belsavel.Core.Protobuf;

using ProtoBuf;
using UnityEngine;

namespace Belsavel.Game
{
	/// <summary>
	/// Provides access to the current app constants
	/// </summary>
	public class AppConstants : GameContextModel<AppConstantsMessage, AppConstants>, Core.AppConstants.ISharedConstants
	{
		// the minimum and maximum zoom values for the camera
		public	float	MinCameraZoom
		{
			// Returns 0 instead of reading the message when no constants are loaded, so
			// CameraBoundaryLoader running that early sets both camera heights to 0.
			get { return (Data == null) ? 0.0f : Data.minCameraZoom; }
		}

		public	float	MaxCameraZoom
		{
			get { return (Data == null) ? 0.0f : Data.maxCameraZoom; }
		}

		public	int		NumRewardedIngredient
		{
			get { return Data.numRewardedIngredient; }
		}

		public string BackgroundPrefab 
		{
			// Reads through SharedConstants, so both Data and its sharedConstants member must be
			// non-null.
			get { return SharedConstants.backgroundPrefab; }
		}

		public int HomeFavorButtonMinLevel
		{
			get { return Data.homeFavorButtonMinLevel; }
		}

		public	float	MaxStorageCapacityBeforeDiscard
		{
			get { return Data.maxStorageCapacityBeforeDiscard; }
		}

		public int SocialPointsItemId
		{
			get { return Data.socialPointsItemId; }
		}

		public int SocialPointsCap
		{
			get { return Data.socialPointsCap; }
		}

		public int SocialPointsCleanServingCapacity
		{
			get { return Data.socialPointsCleanServingCapacity; }
		}

		public bool FastSimulationDisabled
		{
			get { return Data.fastSimulationDisabled; }
		}

		public int AvatarEatingTime
		{
			get { return Data.avatarEatingTime; }
		}

		public float AvatarStepSize
		{
			get { return Data.avatarStepSize; }
		}

		public int AvatarStepFrequency
		{
			get { return Data.avatarStepFrequency; }
		}

		public float FastSimulationMultiplier
		{
			get { return Data.fastSimulationMultiplier; }
		}

		public int FastSimulationMinTimeElapsed
		{
			get { return Data.fastSimulationMinTimeElapsed; }
		}

		public float BaseNPCSpawnFrequency
		{
			// Maps to the message field avatarFrequency. The property and field names differ here,
			// as they do for the other NPC properties that follow.
			get { return Data.avatarFrequency; }
		}

		public float MaxNPCSpawnFrequency
		{
			get { return Data.maxAvatarFrequency; }
		}

		public float BaseNPCHappinessRating
		{
			get { return Data.baseRating; }
		}

		public float MaxNPCHappinessRating
		{
			get { return Data.maxRating; }
		}

		public int MaxAvatarsOnBoard
		{
			get { return Data.maxAvatars; }
		}

		public float MaxAvatarWaitTime
		{
			get { return Data.maxAvatarWaitTime; }
		}

		public int DefaultCustomerArrivalProbablity
		{
			get { return Data.defaultCustomerArrivalProbablity; }
		}

		public	int		ExpansionGroundTileItemId
		{
			get { return Data.expansionGroundTileItemId; }
		}

		public	int		ExpansionWallTileItemId
		{
			get { return Data.expansionWallTileItemId; }
		}

		public Dictionary<int, int> ServingsPerGemSchedule
		{
			get 
			{ 
				// A missing schedule yields a new empty dictionary on each call, so callers need
				// no null check.
				if (Data.servingsPerGemSchedule == null)
				{
					return new Dictionary<int, int>();
				}

				return Data.servingsPerGemSchedule.data; 
			}
		}

		public AppNotificationScheduleMessage[] NotificationSchedules
		{
			// Unlike ServingsPerGemSchedule, a missing array is passed through with no empty
			// fallback.
			get	{ return Data.notificationsSchedules; }
		}

		public int NotificationReminderLapsed
		{
			get { return Data.notificationReminderLapsed; }
		}

		public string NotificationHeader
		{
			// Fixed text, not read from the loaded data.
			get { return "Hometown Bakery 2"; }
		}

		public float RestockSpeedUpDelay
		{
			get { return Data.restockSpeedUpDelay; }
		}
	
		public int FreeFertilizeThreshold
		{
			get { return Data.freeFertilizeThreshold; }
		}
	
		public SharedConstantsMessage SharedConstants 
		{
			get { return Data.SharedConstants; }
		}

		public int FTUETutorialId 
		{
			get { return Data.ftueTutorialId; }
		}
	}

	/// <summary>
	/// Appconstants protobuf message
	/// </summary>
	[Serializable]
	[ProtoContract]
	public class AppConstantsMessage : ProtobufMessage, Core.AppConstants.ISharedConstants
	{
		/// <summary>
		/// ProtoMember numbers are grouped in bands by area: 1-12 general, 100s social points,
		/// 1000s NPC, 2000s expansion tiles, 3000s schedules and notifications, then 4000, 5000 and
		/// 6000. They must stay unique and unchanged for stored data to read back into the right
		/// fields.
		/// </summary>
		[ProtoMember(1)]
		public SharedConstantsMessage sharedConstants;

		/// camera controls
		[ProtoMember(2)]
		public	float		minCameraZoom;
		[ProtoMember(3)]
		public	float		maxCameraZoom;

		[ProtoMember(4)]
		public	int			numRewardedIngredient;

		[ProtoMember(5)]
		public bool fastSimulationDisabled;

		[ProtoMember(6)]
		public int avatarEatingTime;

		[ProtoMember(7)]
		public float avatarStepSize;

		[ProtoMember(8)]
		public int avatarStepFrequency;

		[ProtoMember(9)]
		public float fastSimulationMultiplier;

		[ProtoMember(10)]
		public int fastSimulationMinTimeElapsed;

		[ProtoMember(11)]
		public float maxStorageCapacityBeforeDiscard;

		[ProtoMember(12)]
		public int homeFavorButtonMinLevel;

		[ProtoMember(100)]
		public int socialPointsItemId;

		[ProtoMember(101)]
		public int socialPointsCap;

		[ProtoMember(102)]
		public int socialPointsCleanServingCapacity;
		/// <summary>
		/// NPC
		/// </summary>
		[ProtoMember(1000)]
		public	float		avatarFrequency;

		[ProtoMember(1001)]
		public	float		maxAvatarFrequency;
		
		[ProtoMember(1002)]
		public	float		baseRating;
		
		[ProtoMember(1003)]
		public	float		maxRating;
		
		[ProtoMember(1004)]
		public	int			maxAvatars;

		[ProtoMember(1005)]
		public	float		maxAvatarWaitTime;

		[ProtoMember(1006)]
		public	int			defaultCustomerArrivalProbablity;

		[ProtoMember(2000)]
		public int expansionGroundTileItemId;

		[ProtoMember(2001)]
		public int expansionWallTileItemId;		


		/// <summary>
		/// Decoded into the dictionary that ServingsPerGemSchedule returns; it may be absent, which
		/// is why that getter checks for null.
		/// </summary>
		[ProtoMember(3000)]
		public IntToIntDictionaryMessage servingsPerGemSchedule;

		[ProtoMember(3001)]
		public AppNotificationScheduleMessage[] notificationsSchedules;

		[ProtoMember(3002)]
		public int notificationReminderLapsed;

		[ProtoMember(4000)]
		public	float		restockSpeedUpDelay;

		[ProtoMember(5000)]
		public int freeFertilizeThreshold;

		[ProtoMember(6000)]
		public int ftueTutorialId;
		
		/// <summary>
		/// Satisfies ISharedConstants by exposing the serialized sharedConstants field; the
		/// AppConstants wrapper forwards to it.
		/// </summary>
		public SharedConstantsMessage SharedConstants 
		{
			get { return sharedConstants; }
		}
	}
}

namespace Belsavel.Core.AppConstants
{
	/// <summary>
	/// The server constants the shared code reads. It observes the same game-context model as
	/// the game's own constants model (Belsavel.Game.AppConstants, property "AppConstants"), whose
	/// message carries these constants as an ISharedConstants, so both read one message. Getters
	/// other than IsAvailable throw until that message has arrived.
	/// </summary>
	public class SharedConstants : GameContextModel<ISharedConstants, SharedConstants>
	{
		/// <summary>
		/// Seconds after the last login before LoginController logs in again; 0 when the server
		/// sets none.
		/// </summary>
		public int TimedOutLoginDelay
		{
			get { return Data.SharedConstants.timedOutLoginDelay; }
		}

		public string AndroidProjectId
		{
			get { return Data.SharedConstants.androidProjectId; }
		}

		public string AndroidPublicKey
		{
			get { return Data.SharedConstants.androidPublicKey; }
		}

		public bool IsPerformanceTrackingEnabled
		{
			get { return Data.SharedConstants.performanceTrackingEnabled; }
		}

		public string QuestRewardIconCash
		{
			get { return Data.SharedConstants.questRewardIconCash; }
		}

		public string QuestRewardIconCash2
		{
			get { return Data.SharedConstants.questRewardIconCash2; }
		}

		public string QuestRewardIconExp
		{
			get { return Data.SharedConstants.questRewardIconExp; }
		}

		public string QuestRewardIconFavor
		{
			get { return Data.SharedConstants.questRewardIconFavor; }
		}

		public string QuestRewardIconFood
		{
			get { return Data.SharedConstants.questRewardIconFood; }
		}

		public string QuestRewardIconStars
		{
			get { return Data.SharedConstants.questRewardIconStars; }
		}

		public string QuestRewardIconEnergy
		{
			get { return Data.SharedConstants.questRewardIconEnergy; }
		}

		public string QuestRewardIconExpansion
		{
			get { return Data.SharedConstants.questRewardIconExpansion; }
		}

		public string InteractiveRewardIconCash
		{
			get { return Data.SharedConstants.interactiveRewardIconCash; }
		}

		public string InteractiveRewardIconCash2
		{
			get { return Data.SharedConstants.interactiveRewardIconCash2; }
		}

		public string InteractiveRewardIconExp
		{
			get { return Data.SharedConstants.interactiveRewardIconExp; }
		}

		public string InteractiveRewardIconFavor
		{
			get { return Data.SharedConstants.interactiveRewardIconFavor; }
		}

		/// <summary>
		/// Also false while the constants message carries no shared constants, since every getter
		/// reads through them.
		/// </summary>
		public override bool IsAvailable()
		{
			return Data != null && Data.SharedConstants != null;
		}
	}
}

using System;

using Belsavel.Expansion;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The rules of growing the board by expansions, over the board model: which expansions can be
	/// built next (adjacent to the floor), the user's started expansions, and finishing one, which
	/// raises OnExpansionAdded so the board (BoardManager) grows its grid.
	/// </summary>
	public class BoardExpansionFeatureModel : IExpansionFeatureDatasource, IExpansionFeatureListener
	{
		/// <summary>
		/// Raised with the expansion's id once its floor and wall are part of the board.
		/// </summary>
		public static event Action<int> OnExpansionAdded = delegate { };

		public SharedBoard BoardModel
		{
			get { return Singleton<SharedBoard>.Instance; }
		}

		public SharedExpansionList ExpansionListModel
		{
			get { return Singleton<SharedExpansionList>.Instance; }
		}

		public GroundFeatureMessage Ground
		{
			get { return BoardModel.Ground; }
		}

		/// <summary>
		/// Not yet part of the floor, and sharing a whole edge with the floor's bounding rect.
		/// </summary>
		public virtual bool IsAdjacentExpansion(IExpansionMessage expansion)
		{
			if (!UserExpansionNotFinished(UserExpansion(expansion.BaseExpansion.expansionId)))
			{
				return false;
			}
			UnityEngine.Rect board = BoardModel.BoundingRect;
			UnityEngine.Rect rect = expansion.BaseExpansion.BoundingRect;
			// Overlapping along one axis and touching end to end along the other.
			bool alongX = rect.x < board.x + board.width && rect.x + rect.width > board.x
				&& (rect.y + rect.height == board.y || rect.y == board.y + board.height);
			bool alongZ = rect.y < board.y + board.height && rect.y + rect.height > board.y
				&& (rect.x + rect.width == board.x || rect.x == board.x + board.width);
			return alongX || alongZ;
		}

		/// <summary>
		/// Never started, or started but not complete.
		/// </summary>
		protected virtual bool UserExpansionNotFinished(UserExpansionMessage userExpansion)
		{
			return userExpansion == null || !userExpansion.IsComplete;
		}

		/// <summary>
		/// Called as an expansion starts, for the game to tell its quests.
		/// </summary>
		protected virtual void BroadcastExpansionStartedForQuests(int expansionId)
		{
		}

		#region IExpansionFeatureDatasource
		public int NumUserExpansions()
		{
			return BoardModel.UserExpansions.data.Count;
		}

		/// <summary>
		/// The user's expansion, or null when not started.
		/// </summary>
		public UserExpansionMessage UserExpansion(int expansionId)
		{
			UserExpansionMessage userExpansion;
			BoardModel.UserExpansions.data.TryGetValue(expansionId, out userExpansion);
			return userExpansion;
		}

		public void AddUserExpansion(UserExpansionMessage expansion)
		{
			BoardModel.UserExpansions.data[expansion.expansionId] = expansion;
		}
		#endregion

		#region IExpansionFeatureListener
		public bool StartUserExpansion(int expansionId)
		{
			BroadcastExpansionStartedForQuests(expansionId);
			return true;
		}

		/// <summary>
		/// The expansion's floor (and, in the game, wall) is on the board: tell the board.
		/// </summary>
		public virtual void FinishUserExpansion(int expansionId, int groundTileId)
		{
			OnExpansionAdded(expansionId);
		}
		#endregion
	}
}

using Belsavel.CellBoard.ChangeEvents;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Expansion;
using Belsavel.Shop;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The rules of one expansion: whether it can be started, its building time and its speed-up.
	/// The user's expansion (null until started) is read from and added to the datasource.
	/// </summary>
	public class ExpansionModel
	{
		protected IExpansionMessage _expansion;
		protected IExpansionFeatureDatasource _datasource;
		protected UserExpansionMessage _userExpansion;

		public ExpansionModel(IExpansionMessage expansionMessage, IExpansionFeatureDatasource datasource)
		{
			_expansion = expansionMessage;
			_datasource = datasource;
			_userExpansion = datasource.UserExpansion(ExpansionId);
		}

		public ExpansionMessage ExpansionMessage
		{
			get { return _expansion.BaseExpansion; }
		}

		public int ExpansionId
		{
			get { return ExpansionMessage.expansionId; }
		}

		public int NumUserExpansions
		{
			get { return _datasource.NumUserExpansions(); }
		}

		public bool IsStarted
		{
			get { return _userExpansion != null; }
		}

		/// <summary>
		/// Started and its building time not over yet.
		/// </summary>
		public bool IsExpanding
		{
			get { return _userExpansion != null && !_userExpansion.IsMature; }
		}

		/// <summary>
		/// Seconds of building left; 0 when not started or mature.
		/// </summary>
		public long TimeLeft
		{
			get { return IsExpanding ? _userExpansion.matureTime - TimeUtils.Now : 0; }
		}

		/// <summary>
		/// Gems that finish the building now.
		/// </summary>
		public int FertilizeCost
		{
			get { return CellBoardUtils.ProratedFertilizeCost(ExpansionMessage.maturity, ExpansionMessage.fertilizeCost, (int)TimeLeft, 1); }
		}

		public virtual void CleanUp()
		{
		}

		/// <summary>
		/// Only an expansion not started yet can be started.
		/// </summary>
		public virtual bool CanStartUserExpansion()
		{
			return _userExpansion == null;
		}

		/// <summary>
		/// Starts the building time now and tells the server.
		/// </summary>
		public virtual void StartUserExpansion()
		{
			_userExpansion = new UserExpansionMessage(ExpansionId, TimeUtils.Now + ExpansionMessage.maturity);
			SetupNewUserExpansion(_userExpansion);
			_datasource.AddUserExpansion(_userExpansion);
			Singleton<ChangeEventController>.Instance.AddChangeEvent(new AddExpansionChangeEventMessage(ExpansionId, false));
		}

		protected virtual void SetupNewUserExpansion(UserExpansionMessage newUserExpansion)
		{
		}

		/// <summary>
		/// Ends the building time now (the server does it on its own once the time is over).
		/// </summary>
		public void FinishExpansionTimer()
		{
			if (_userExpansion != null && !_userExpansion.IsMature)
			{
				_userExpansion.matureTime = TimeUtils.Now;
			}
		}

		/// <summary>
		/// Spends the prorated gem cost to end the building time now and tells the server. False,
		/// with nothing spent, when not expanding or the user cannot afford it.
		/// </summary>
		public bool Fertilize()
		{
			int cost = FertilizeCost;
			if (!IsExpanding || !CurrencyManager.Instance.SpendCurrency(cost, CurrencyManager.CurrencyType.FAVORPOINTS))
			{
				return false;
			}
			FinishExpansionTimer();
			Singleton<ChangeEventController>.Instance.AddChangeEvent(new AddExpansionChangeEventMessage(ExpansionId, true));
			return true;
		}
	}
}

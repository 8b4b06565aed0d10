using UnityEngine;

using Belsavel.Game;
using Belsavel.InputHandling;
using Belsavel.UI;

namespace Belsavel.Expansion
{
	/// <summary>
	/// The slider over a selected expansion that is not started: the parts the quest that unlocks
	/// it asks for (coins and items, owned over needed), Buy All with its gem cost while parts are
	/// missing, Expand once they are there, and Preview, which shows the new floor in place of the
	/// slider until the expansion is selected again (showing the slider ends the preview).
	/// </summary>
	public class AppExpansionViewController : IContextualCellViewController, IViewControllerPoolDelegate<PartsNeededItemViewController>, IViewEventSubscriber, IViewDismissSubscriber
	{
		AppExpansionBehaviour _expansionBehaviour;
		ReusableView _reusableSliderView;
		AppExpansionView _view;
		RectTransform _partsContainer;
		readonly ViewControllerPool<PartsNeededItemViewController> _partsPool;
		bool _shouldDismiss;

		public AppExpansionViewController()
		{
			_partsPool = new ViewControllerPool<PartsNeededItemViewController>(this);
		}

		public bool NeedsParts
		{
			get { return _expansionBehaviour.ExpansionItems.NeedsParts; }
		}

		public int BuyAllCost
		{
			get { return _expansionBehaviour.BuyAllMissingPartsFavorCost; }
		}

		public void Configure(MonoBehaviour data)
		{
			_expansionBehaviour = (AppExpansionBehaviour)data;
		}

		public void Present()
		{
			_expansionBehaviour.ShowPreview(false);
			// Cleared before the asynchronous create so a Dismiss arriving meanwhile is honoured.
			_shouldDismiss = false;
			ViewManagerRegistry.NamedViewManager("HUDViewManager").ReuseOrCreate<ReusableView>("ExpansionSlider", delegate(ReusableView reusableView)
			{
				_reusableSliderView = reusableView;
				_view = reusableView.GetComponent<AppExpansionView>();
				_reusableSliderView.SubscribeToViewEvents(this);
				_reusableSliderView.Show();
				// Configured once shown: the part cells load on the shown slider.
				_view.Configure(this);
				if (_shouldDismiss)
				{
					_reusableSliderView.Hide();
				}
			});
		}

		public void Dismiss()
		{
			_shouldDismiss = true;
			if (_reusableSliderView != null)
			{
				_reusableSliderView.Hide();
			}
		}

		public void OnViewDismiss(GameObject view)
		{
			_partsPool.Clear();
			_reusableSliderView.UnsubscribeToViewEvents(this);
			_reusableSliderView = null;
		}

		#region IViewControllerPoolDelegate
		public PartsNeededItemViewController MakePoolableViewController(int index)
		{
			return new PartsNeededItemViewController(_partsContainer.gameObject, _expansionBehaviour.ExpansionItems[index], "PartsNeededItemCell");
		}

		public void RefreshPoolableViewController(PartsNeededItemViewController viewController, int index)
		{
			viewController.Part = _expansionBehaviour.ExpansionItems[index];
			viewController.Refresh();
		}

		public int PoolCount
		{
			get { return _expansionBehaviour.ExpansionItems.Count; }
		}
		#endregion

		#region UI callbacks
		/// <summary>
		/// Called by the view as it is configured: the part cells go in the container.
		/// </summary>
		public void InitializeItemViews(RectTransform partsContainer)
		{
			_partsContainer = partsContainer;
			_partsPool.Refresh();
		}

		/// <summary>
		/// Starts the expansion when its parts are there; the state machine then leaves the idle
		/// state, which takes this slider away.
		/// </summary>
		public void OnExpand()
		{
			_expansionBehaviour.StartExpansion();
		}

		public void OnBuyAll()
		{
			if (_expansionBehaviour.BuyMissingParts())
			{
				_partsPool.Refresh();
				_view.Configure(this);
			}
		}

		public void OnPreview()
		{
			_expansionBehaviour.ShowPreview(true);
			SelectionManager.Instance.Deselect();
		}
		#endregion
	}
}

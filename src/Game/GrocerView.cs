using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// The grocer carousel popup ("GrocerPopup"): a wrapping collection of shop pages
	/// (GrocerElementView, one per animation anchor: previous, current, next), the pantry count
	/// with its button, paging arrows and the close button. GrocerViewController feeds it and is
	/// told of paging, the pantry button and closing.
	/// </summary>
	public class GrocerView : MonoBehaviour, IConfigurable<GrocerViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
	{
		[SerializeField]
		private CollectionWrapView _collectionView;
		[SerializeField]
		private GridLayoutGroup _layout;
		[SerializeField]
		private RectTransform[] _animationAnchors;
		[SerializeField]
		private FontController _storageCountText;
		[SerializeField]
		private GameObject _storageFullIndicator;
		[SerializeField]
		private GameObject _storageButton;
		[SerializeField]
		private GameObject _closeButton;
		[SerializeField]
		private GameObject _prevButton;
		[SerializeField]
		private GameObject _nextButton;

		private GrocerViewController _controller;

		/// <summary>
		/// The slots the shop pages sit at; one page is allocated per anchor.
		/// </summary>
		public RectTransform[] AnimationAnchors
		{
			get { return _animationAnchors; }
		}

		/// <summary>
		/// The layout whose cell size every shop page takes.
		/// </summary>
		public GridLayoutGroup Layout
		{
			get { return _layout; }
		}

		private void Awake()
		{
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
		}

		private void OnDestroy()
		{
			GetComponent<ViewShowHideHelper>().Unsubscribe(this);
		}

		/// <summary>
		/// The popup is filled when it begins to show, once it is active.
		/// </summary>
		public void Configure(GrocerViewController controller)
		{
			_controller = controller;
			_collectionView.DataProvider = _controller;
			_collectionView.WrapDataProvider = _controller;
			_collectionView.ElementCallbackSubscriber = _controller;
		}

		#region IViewShowBeginSubscriber implementation
		public void OnViewShowBegin(GameObject view)
		{
			Refresh();
		}
		#endregion

		/// <summary>
		/// Shows the buttons the controller allows, the pantry count, and sets every shop page up
		/// again.
		/// </summary>
		public void Refresh()
		{
			RefreshButtons();
			RefreshText();
			_collectionView.ReloadData();
		}

		/// <summary>
		/// The pantry count, e.g. "12/20", and the full mark when no room is left.
		/// </summary>
		public void RefreshText()
		{
			_storageCountText.text = string.Format("{0}/{1}", _controller.GetCurrentStorageCount(), _controller.GetStorageCapacity());
			_storageFullIndicator.SetActive(_controller.IsStorageOverCapacity());
		}

		private void RefreshButtons()
		{
			_closeButton.SetActive(_controller.ShouldShowCloseButton());
			_storageButton.SetActive(_controller.ShouldShowStorageButton());
			bool paging = _controller.IsPagingAvailable();
			_prevButton.SetActive(paging);
			_nextButton.SetActive(paging);
		}

		#region UI Event Handlers
		public void OnPrevClicked()
		{
			_collectionView.PageBack();
			_controller.OnPrevGrocerModel();
			RefreshText();
		}

		public void OnNextClicked()
		{
			_collectionView.PageForward();
			_controller.OnNextGrocerModel();
			RefreshText();
		}

		public void OnStorageClicked()
		{
			_controller.OpenStorageView();
		}

		public void OnCloseClicked()
		{
			_controller.DidStartClose();
			GetComponent<ReusableView>().Hide();
		}
		#endregion
	}
}

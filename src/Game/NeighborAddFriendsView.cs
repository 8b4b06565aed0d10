/*
 * Friend-selection dialog view. When connected it shows the friend list; otherwise it shows a
 * not-connected panel with an optional login reward. The controller is both data provider and
 * element callback subscriber for the collection view, and receives all button, toggle and search
 * events. _setupComplete keeps toggle changes made from code from being sent back to the
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;
using Belsavel.Core;


namespace Belsavel.Game {
	public class NeighborAddFriendsView : MonoBehaviour, IConfigurable<NeighborAddFriendsViewController> {
		[SerializeField] private Toggle _selectAllToggle;
		[SerializeField] private InputField _searchField;

		[SerializeField] private FontController _headerText;
		[SerializeField] private FontController _buttonText;
		[SerializeField] private FontController _fbLoginRewardText;

		[SerializeField] private GameObject _collectionContainer;

		[SerializeField] private GameObject _notConnectedView;
		[SerializeField] private GameObject _fbLoginRewardView;

		[SerializeField] private GameObject _friendsCollectionView;
		
		[SerializeField] private GameObject _connectionFailedView;
		
		private CollectionView _collectionView;
		
		private NeighborAddFriendsViewController _controller;
		
		private bool _setupComplete;
		
		/// <summary>
		/// Caches the collection view here because Configure uses it. Configure must therefore run
		/// after Awake and before Start, whose Refresh needs _controller.
		/// </summary>
		void Awake() {
			this._collectionView = _collectionContainer.gameObject.GetComponent<CollectionView>();
		}
		
		void Start() {
			this.Refresh();
		}
		
		public void Configure(NeighborAddFriendsViewController controller) {
			this._controller = controller;
			this._collectionView.ElementCallbackSubscriber = this._controller;
			this._collectionView.DataProvider = this._controller;
		}
		
		public void Refresh() {
			// Cleared while refreshing so OnToggle ignores toggle changes made during setup.
			_setupComplete = false;
			
			// A failure banner shown by ShowFailedView is cleared on each refresh.
			_connectionFailedView.SetActive(false);
			
			if (this._controller.IsFBConnected()) {
				_friendsCollectionView.SetActive(true);
				_notConnectedView.SetActive(false);
				
				// Rows are pulled again from the controller as data provider.
				_collectionView.ReloadData();
				
				// Header and button text depend on whether game friends or invitable friends are
				// listed.
				if (this._controller.ShouldShowGameFriends()) {
					_headerText.text = AppSharedStrings.FBSelectFriends;
					_buttonText.text = AppSharedStrings.FBRequestFromFriends;
				}
				else {
					_headerText.text = AppSharedStrings.FBInviteFriends;
					_buttonText.text = AppSharedStrings.FBInviteFriends;
				}
			}
			else {
				_friendsCollectionView.SetActive(false);
				_notConnectedView.SetActive(true);
				
				if (this._controller.ShowFBLoginReward()) {
					_fbLoginRewardView.SetActive(true);
					_fbLoginRewardText.text = "x" + this._controller.FBLoginReward();
				}
				else {
					_fbLoginRewardView.SetActive(false);
				}
			}
			
			_setupComplete = true;
		}
		
		public void ShowFailedView() {
			_connectionFailedView.SetActive(true);
		}
		
		/// <summary>
		/// Setting isOn raises the toggle's value-changed event. With _setupComplete false,
		/// OnToggle returns, so the controller's own select-all state does not loop back into
		/// SelectAll.
		/// </summary>
		public void SetAllSelected(bool allSelected) {
			_setupComplete = false;
			
			_selectAllToggle.isOn = allSelected;
			
			_setupComplete = true;
		}
		
		#region UI Controls
		
		public void OnClosePressed() {
			this._controller.CloseDialog();
		}
		
		public void OnFBLoginPressed() {
			this._controller.FBConnectTapped();
		}
		
		public void OnToggle(bool toggleOn) {
			// Both guards must pass: setup is done and the toggle was touched.
			if (!_setupComplete) {
				return;
			}
			
			if(!_selectAllToggle.WasTouched()) {
				return;
			}
			
			this._controller.SelectAll(toggleOn);
		}
		
		public void OnSearchTextUpdated(string newSearchText) {
			this._controller.FilterWithInput(newSearchText);
		}
		
		public void OnActionButtonTapped() {
			this._controller.ActionButtonTapped();
		}
		#endregion
	}
}

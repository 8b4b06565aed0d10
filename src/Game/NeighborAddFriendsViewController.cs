/*
 * Runs a dialog that lists Facebook friends, either those already playing or invitable ones. The
 * player can filter the list by name, pick up to FBRequestLimit friends, and tap an action that
 * logs each picked id. Present queues ShowView on the presentation manager, and ShowView builds
 * the dialog, hides the HUD, hooks login and logout, and starts the friend fetch under a
 * processing dialog. The fetch callbacks fill the full list, reset the filter and the selection,
 * and redraw. OnViewDismiss undoes the event hooks, pops the presentation stack and removes the
 * hidden HUD state.
 */
using System;
using System.Collections.Generic;
using Soomla.Profile;
using Belsavel.Core;
using Belsavel.Social;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	public class NeighborAddFriendsViewController : ICollectionElementDataProvider<FBUserProfile>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider, IViewEventSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber
	{
		private NeighborAddFriendsView _neighborAddFriendsView;
		/// <summary>
		/// Full fetch result; FilterWithInput always rebuilds the visible rows from this list.
		/// </summary>
		private List<FBUserProfile> _friendList;
		/// <summary>
		/// Rows actually shown. After ContactsSuccess this is the same list object as _friendList
		/// until FilterWithInput assigns a new one.
		/// </summary>
		private List<FBUserProfile> _filteredFriendList = new List<FBUserProfile>();
		/// <summary>
		/// Ids of the rows in _filteredFriendList, kept only for the superset test in
		/// RefreshSelectAll.
		/// </summary>
		private HashSet<string> _filteredFriendIdList = new HashSet<string>();
		/// <summary>
		/// May hold ids hidden by the current filter, so a selection survives filter changes.
		/// </summary>
		private HashSet<string> _selectedFriendIds = new HashSet<string>();
		private bool _showGameFriends;
		
		public static Size cellSize = new Size(420, 100);
		/// <summary>
		/// Selection cap, checked in ContactsSuccess, AddSelectedFriend and SelectAll.
		/// </summary>
		public static int FBRequestLimit = 50;
		
		public NeighborAddFriendsViewController(bool showGameFriends = false)
		{
			_showGameFriends = showGameFriends;
		}
		
		public static void Present(NeighborAddFriendsViewController controller, ViewPresentation type)
		{
			// ShowView is handed over as a callback, so the dialog is built when the manager runs
			// it; OnViewDismiss pops it.
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
		}
		
		void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Dialog>("NeighborAddDialog", (Dialog dialog) => {
				Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);
				
				ProfileEvents.OnLoginFinished += FBLoggedIn;
				ProfileEvents.OnLogoutFinished += FBLoggedOut;
				
				_neighborAddFriendsView = dialog.GetComponent<NeighborAddFriendsView>();
				_neighborAddFriendsView.Configure(this);
				
				// Runs after Configure because the fetch callbacks use _neighborAddFriendsView,
				// which is only assigned on the line above.
				InitFriendList();
				
				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}
		
		void FBLoggedIn(UserProfile profile, string payload)
		{
			// Login refetches the list, while logout only redraws with the data already held.
			RefreshData();	
		}
		
		void FBLoggedOut(Provider provider)
		{
			RefreshView();
		}
		
		void InitFriendList()
		{
			// Gives FilterWithInput a list to iterate while the fetch is pending; rows from an
			// earlier fetch stay in _filteredFriendList until ContactsSuccess.
			_friendList = new List<FBUserProfile>();
			
			if(_showGameFriends) {
				FacebookHelper.Instance.GetFriendsPlayingGame(ContactsSuccess, ContactsFailed, PermissionFailed);
				
				ProcessingViewController.Present(new ProcessingViewController("ProcessingViewDialog"), ViewPresentation.Immediate);
			}
			else {
				FacebookHelper.Instance.GetInvitableFriends(ContactsSuccess, ContactsFailed, PermissionFailed);

				ProcessingViewController.Present(new ProcessingViewController("ProcessingViewDialog"), ViewPresentation.Immediate);
			}
		}
		
		public void ContactsSuccess(List<FBUserProfile> contactsData)
		{
			ProcessingViewController.Dismiss();
			
			// Null data becomes an empty list, so counting and filtering see zero friends.
			_friendList = contactsData ?? new List<FBUserProfile>();
			
			_filteredFriendList = _friendList;
			_filteredFriendIdList = new HashSet<string>();
			
			// A new fetch drops the old selection and preselects friends in list order up to the
			// cap. For example, 70 friends with a limit of 50 leaves the first 50 selected; a
			// repeated id counts once because the set ignores duplicates.
			_selectedFriendIds = new HashSet<string>();
			
			foreach(FBUserProfile friend in _friendList) {
				_filteredFriendIdList.Add(friend.Fbuid);
				
				if(_selectedFriendIds.Count < FBRequestLimit) {
					_selectedFriendIds.Add(friend.Fbuid);
				}
			}
			
			RefreshView();
		}
		
		public void ContactsFailed(string message)
		{
			ProcessingViewController.Dismiss();

			// Both failure callbacks show the same failed view and keep whatever list was already
			// loaded.
			_neighborAddFriendsView.ShowFailedView();
		}
		
		public void PermissionFailed(string permission, string message)
		{
			ProcessingViewController.Dismiss();
			
			_neighborAddFriendsView.ShowFailedView();
		}
		
		
		void RefreshData()
		{
			InitFriendList();
			// Redraws the current data at once; ContactsSuccess redraws again when the new list
			// arrives.
			RefreshView();
		}
		
		void RefreshView()
		{
			_neighborAddFriendsView.Refresh();
			RefreshSelectAll();
		}
		
		public void CloseDialog()
		{
			_neighborAddFriendsView.GetComponent<Dialog>().Hide();
		}
			
		public void OnViewHideBegin(GameObject view)
		{
		}
		
		public void OnViewDismiss(GameObject view)
		{
			ProfileEvents.OnLoginFinished -= FBLoggedIn;
			ProfileEvents.OnLogoutFinished -= FBLoggedOut;
			
			// Each singleton is checked for null before use.
			if (Singleton<ViewPresentationManager>.Instance != null) {
				Singleton<ViewPresentationManager>.Instance.Pop();
			}
			
			if (Singleton<HUDStack>.Instance != null) {
				Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
			}
			
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
		}
		
		/// <summary>
		/// Returns 0 until the first ContactsSuccess, because the filtered list is still empty then.
		/// </summary>
		public int GetElementsCount()
		{
			if(_filteredFriendList == null) {
				return 0;
			}
			
			return _filteredFriendList.Count;
		}
		
		public string GetElementName(int index)
		{
			return "NeighborAddFacebookFriendCell";
		}
		
		public string GetStandinName(int index)
		{
			return "-------";
		}
		
		public Size GetElementSize(int index)
		{
			return cellSize;
		}
		
		public Size GetElementMinSize(int index)
		{
			return cellSize;
		}
		
		public int GetElementFlexibleWidth(int index)
		{
			return 0;
		}
		
		public int GetElementFlexibleHeight(int index)
		{
			return 0;
		}

		public void OnSetupElement(ICollectionViewElement element)
		{
			NeighborAddFacebookFriendItemView view = element as NeighborAddFacebookFriendItemView;
			// The display name joins first and last name with a space, and defaultSelected is read
			// from the selection set so a reused cell shows the current state.
			FBUserProfile friend = GetElementData(element.Index);
			
			view.Configure(new NeighborAddFacebookFriendItemViewConfig {
				controller = this,
				friendId = friend.Fbuid,
				friendName = friend.FirstName + " " + friend.LastName,
				imagePath = friend.PictureLink,
				defaultSelected = _selectedFriendIds.Contains(friend.Fbuid)
			});
		}
		
		public void OnCleanupElement(ICollectionViewElement element)
		{
			NeighborAddFacebookFriendItemView view = element as NeighborAddFacebookFriendItemView;
			view.CleanUp();
		}
		
		public FBUserProfile GetElementData(int index)
		{
			if(_filteredFriendList == null || index >= _filteredFriendList.Count) {
				return null;
			}
			
			return _filteredFriendList[index];
		}
		
		public void AddSelectedFriend(string friendId)
		{
			// At the cap the id is refused and a message quoting the limit is presented; nothing
			// here changes the cell's toggle.
			if(_selectedFriendIds.Count >= FBRequestLimit) {
				string message = string.Format(AppSharedStrings.FailMessageBodyTooManyFBFriends, FBRequestLimit);
				MessageViewController messageViewController = new MessageViewController(AppSharedStrings.FailMessageTitle, message);
				MessageViewController.Present(messageViewController, ViewPresentation.Immediate);
			} else {
				_selectedFriendIds.Add(friendId);
				
				RefreshSelectAll();
			}
		}
		
		public void RemoveSelectedFriend(string friendId)
		{
			// Removing an id that is not selected leaves the set unchanged.
			_selectedFriendIds.Remove(friendId);
			
			RefreshSelectAll();
		}
		
		public bool ShouldShowGameFriends()
		{
			return _showGameFriends;
		}
		
		public void FBConnectTapped()
		{
			if(!IsFBConnected()) {
				FBLoginViewController.Present(new FBLoginViewController(), ViewPresentation.Immediate);
			} else {
				RefreshView();
			}
		}
		
		public bool IsFBConnected()
		{
			return FacebookHelper.Instance.IsConnected;
		}
		
		public bool ShowFBLoginReward()
		{
			return true;
		}
		
		public int FBLoginReward()
		{
			// The reward shown equals AppConstants.SocialPointsCap.
			return Singleton<AppConstants>.Instance.SocialPointsCap;
		}
		
		public void FilterWithInput(string inputString)
		{
			_filteredFriendList = new List<FBUserProfile>();
			_filteredFriendIdList = new HashSet<string>();
			
			foreach(FBUserProfile friend in _friendList) {
				// The names are joined without a space and matched case-sensitively by
				// string.Contains. For example, Ann plus Lee gives AnnLee, which matches nLe but
				// not ann.
				string friendName = friend.FirstName + friend.LastName;
				if(friendName.Contains(inputString)) {
					_filteredFriendList.Add(friend);
					_filteredFriendIdList.Add(friend.Fbuid);
				}
			}
			RefreshView();
		}
		
		/// <summary>
		/// Select-all adds filtered rows in list order until FBRequestLimit ids are selected. Deselect
		/// clears the whole selection, including friends hidden by the filter.
		/// </summary>
		public void SelectAll(bool selectAll)
		{
			if(selectAll) {
				foreach(FBUserProfile friend in _filteredFriendList) {
					if(_selectedFriendIds.Count >= FBRequestLimit) break;
					_selectedFriendIds.Add(friend.Fbuid);
				}
			} else {
				_selectedFriendIds = new HashSet<string>();
			}
			
			RefreshView();
		}
		
		void RefreshSelectAll()
		{
			// Select-all shows on when the cap is reached or every visible id is selected. For
			// example, 50 selected with a limit of 50 shows it on even when 80 rows are visible.
			// An empty filtered list also counts as all selected.
			_neighborAddFriendsView.SetAllSelected(_selectedFriendIds.Count == FBRequestLimit || _selectedFriendIds.IsSupersetOf(_filteredFriendIdList));
		}
		
		public void ActionButtonTapped() 
		{
			// Only logs the ids; the selection is kept afterwards.
			foreach(string selectedFriendId in _selectedFriendIds) {
				Debug.Log("I sent a request to a friend: " + selectedFriendId);
			}
			
			RefreshView();
		}
	}
}

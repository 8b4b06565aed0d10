/*
 * Drives the social list as one flat collection with three sections: gifts, help requests and
 * friends playing the game. Each section is a header followed by rows of two items, and the
 * friends section also has a search cell right after its header. Gifts and requests come from the
 * News singleton, and friends come back through FacebookHelper callbacks; whichever callback runs
 * marks every item as selected and recomputes the section lengths. Per-section sets of selected
 * ids back the row checkboxes and header toggles. Each index lookup derives the section starts
 * from the cached lengths, and the views call back here for selection changes and header taps.
 */
using Belsavel.Core.GameContext;
using Belsavel.UI;
using UnityEngine;
using System.Collections.Generic;
using Belsavel.Game;
using Belsavel.Items;
using Soomla.Profile;

namespace Belsavel.Social
{
	public class SocialItemCollectionViewController : ICollectionElementDataProvider<int>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
    {
		SocialItemCollectionView _collectionView;
        SocialViewController _controller;

		/// <summary>
		/// Never null after InitializeLists, because a missing gifts or requests list is replaced
		/// by an empty one.
		/// </summary>
		List<GiftMessage> _gifts;
		List<ReceivedRequestMessage> _requests;
		List<FBUserProfile> _friends;

		/// <summary>
		/// The selected ids are keyed by giftId, requestId and Fbuid. AddSelectedFriend and
		/// SelectAllFriends stop adding once the friend set holds FBRequestLimit ids, so it holds
		/// at most that many.
		/// </summary>
		HashSet<string> _selectedFriendIds;
		HashSet<string> _selectedGiftIds;
		HashSet<string> _selectedRequestIds;

		/// <summary>
		/// Rows are 100 high and headers 80, with the same width; the friends search cell also uses
		/// headerSize.
		/// </summary>
		public static Size cellSize = new Size (880,100);
		public static Size headerSize = new Size(880,80);
		public static string headerCellName = "SocialHeaderCell";
		public static string cellName = "SocialRowCell";
		public static string searchCellName = "SocialFriendSearchCell";
		/// <summary>
		/// The most friends that can be selected at once. It is enforced on single add and on
		/// select-all, and the friends header counts it as all selected.
		/// </summary>
		public static int FBRequestLimit = 50;
		public static string socialImage = "image_social_currency.png";

		/// <summary>
		/// Section lengths stay zero until a friends callback runs Refresh, so the list has no
		/// elements until then.
		/// </summary>
		public SocialItemCollectionViewController (SocialItemCollectionView inView, SocialViewController inController) 
		{
			_collectionView = inView;
			_controller = inController;
			_collectionView.Configure (this);
			RefreshData();
		}

		/// <summary>
		/// Rebuilds every list and selection set, shows a processing dialog and asks for friends;
		/// each of the three callbacks below dismisses that dialog.
		/// </summary>
		void InitializeLists()
		{
			_gifts = Singleton<News>.Instance.ReceivedGifts();
			if(_gifts == null)
				_gifts = new List<GiftMessage>();

			_requests = Singleton<News>.Instance.ReceivedRequests();
			if(_requests == null)
				_requests = new List<ReceivedRequestMessage>();

			// Starts empty, so a failed or refused friends fetch leaves the friends section out of
			// the list.
			_friends = new List<FBUserProfile>();
			
			Singleton<FacebookHelper>.Instance.GetFriendsPlayingGame(ContactsSuccess, ContactsFailed, PermissionFailed);
			ProcessingViewController.Present(new ProcessingViewController("ProcessingViewDialog"), ViewPresentation.Immediate);
			
			_selectedFriendIds = new HashSet<string>();
			_selectedGiftIds = new HashSet<string>();
			_selectedRequestIds = new HashSet<string>();
		}

		public void ContactsSuccess(List<FBUserProfile> contactsData)
		{
			ProcessingViewController.Dismiss();
			// A null contactsData is replaced by an empty list, which leaves section three at zero
			// length.
			_friends = contactsData ?? new List<FBUserProfile>();
			SeedLists();
			Refresh();
		}

		public void ContactsFailed(string message)
		{
			ProcessingViewController.Dismiss();
			// The friend list stays the empty list from InitializeLists, but gifts and requests
			// are still seeded and shown.
			SeedLists();
			Refresh();
		}

		public void PermissionFailed(string permission, string message)
		{
			ProcessingViewController.Dismiss();
			SeedLists();
			Refresh();
		}

		/// <summary>
		/// Marks every gift and request, and friends up to FBRequestLimit, as selected. HashSet.Add
		/// ignores ids that are already present.
		/// </summary>
		public void SeedLists()
		{
			SelectAllGifts();
			SelectAllRequests();
			SelectAllFriends();
		}

		public void RefreshData ()
		{
			InitializeLists();
		}

        /// <summary>
        /// The lengths must be recomputed before the parent view reloads, because every index
        /// mapping below reads them.
        /// </summary>
        public void Refresh ()
        {
			SetupSectionLengths();
			_controller.Refresh();
        }

        public void ReloadData()
        {
            _collectionView.ReloadData();
        }
		
		#region ICollectionViewDataProvider
		
		/// <summary>
		/// Example: 5 gifts, 3 requests and 4 friends give lengths 4, 3 and 4, so 11 elements.
		/// </summary>
		public int GetElementsCount ()
		{
			return section1Length + section2Length + section3Length;
		}
		
		/// <summary>
		/// With lengths 4, 3 and 4 the starts are 0, 4 and 7. Indices 0 and 4 are headers, 7 is the
		/// friends header, 8 the search cell, and 1-3, 5-6 and 9-10 are rows. An empty section has
		/// length 0, so its range is skipped.
		/// </summary>
		public string GetElementName (int index)
		{
			int section1Start = 0;
			int section2Start = section1Start + section1Length;
			int section3Start = section2Start + section2Length;

			if(index < section2Start)
			{
				if (index == section1Start)
				{
					return headerCellName;
				}
				else
				{
					return cellName;
				}
			}
			else if(index < section3Start)
			{
				if (index == section2Start)
				{
					return headerCellName;
				}
				else
				{
					return cellName;
				}
			}
			else
			{
				if(index == section3Start)
				{
					return headerCellName;
				}
				else if(index == section3Start + 1)
				{
					return searchCellName;
				}
				else
				{
					return cellName;
				}
			}
		}

		public string GetStandinName (int index)
		{
			return "-------";
		}
		
		/// <summary>
		/// Follows the same layout as GetElementName, except that the search cell at section3Start
		/// + 1 takes headerSize (880x80) instead of cellSize.
		/// </summary>
		public Size GetElementSize (int index)
		{
			int section1Start = 0;
			int section2Start = section1Start + section1Length;
			int section3Start = section2Start + section2Length;
			
			if(index < section2Start)
			{
				if (index == section1Start)
				{
					return headerSize;
				}
				else
				{
					return cellSize;
				}
			}
			else if(index < section3Start)
			{
				if (index == section2Start)
				{
					return headerSize;
				}
				else
				{
					return cellSize;
				}
			}
			else {
				if(index == section3Start || index == section3Start + 1)
				{
					return headerSize;
				}
				else
				{
					return cellSize;
				}
			}
		}

		/// <summary>
		/// The same for every index: the smaller width (880) by the smaller height (80).
		/// </summary>
		public Size GetElementMinSize (int index)
		{
			return new Size(Mathf.Min (cellSize.width, headerSize.width), Mathf.Min (cellSize.height, headerSize.height));
		}
		
		public int GetElementFlexibleWidth (int index)
		{
			return 0;
		}
		
		public int GetElementFlexibleHeight (int index)
		{
			return 0;
		}

		#endregion ICollectionViewDataProvider
		
		#region ICollectionElementCallbackSubscriber
		
		/// <summary>
		/// Uses the same section layout as GetElementName, so the prefab named there for an index
		/// must be the type each Setup method casts to.
		/// </summary>
		public void OnSetupElement (ICollectionViewElement element)
		{
			int section1Start = 0;
			int section2Start = section1Start + section1Length;
			int section3Start = section2Start + section2Length;
			if(element.Index < section2Start)
			{
				if (element.Index == section1Start)
				{
					SetupHeaderView(element, SocialSectionType.Gifts);
				}
				else
				{
					SetupRowView(element, SocialSectionType.Gifts);
				}
			}
			else if(element.Index < section3Start)
			{
				if (element.Index == section2Start)
				{
					SetupHeaderView(element, SocialSectionType.Requests);
				}
				else
				{
					SetupRowView(element, SocialSectionType.Requests);
				}
			}
			else
			{
				if(element.Index == section3Start)
				{
					SetupHeaderView(element, SocialSectionType.Friends);
				}
				else if(element.Index == section3Start + 1)
				{
					SetupSearchFriendsView(element);
				}
				else
				{
					SetupRowView(element, SocialSectionType.Friends);
				}
			}
		}
		
		void SetupSearchFriendsView(ICollectionViewElement element)
		{
			// The element is cast with as and then configured, so the element at this index must
			// be a SocialFriendSearchView.
			SocialFriendSearchView view = element as SocialFriendSearchView;
			view.Configure(this);
		}
		
		void SetupHeaderView(ICollectionViewElement element, SocialSectionType headerType)
		{
			SocialHeaderView view = element as SocialHeaderView;
			SocialHeaderViewConfig config;
			config = new SocialHeaderViewConfig{controller = this, type = headerType};
			
			switch(headerType)
			{
			case SocialSectionType.Gifts:
				config.buttonTitle = AppSharedStrings.SocialButtonGifts;
				// The toggle shows on only when every gift id is selected; for example, 5 gifts
				// with 5 selected ids.
				config.allSelected = _selectedGiftIds.Count == _gifts.Count;
				break;
			case SocialSectionType.Requests:
				config.buttonTitle = AppSharedStrings.SocialButtonRequests;
				config.allSelected = (_selectedRequestIds.Count == _requests.Count);
				break;
			case SocialSectionType.Friends:
				config.buttonTitle = AppSharedStrings.SocialButtonFriends;
				// The toggle also shows on at the limit. With 80 friends and 50 selected it is on,
				// because select-all never goes past 50.
				config.allSelected = (_selectedFriendIds.Count >= FBRequestLimit) || (_selectedFriendIds.Count == _friends.Count);
				break;
			}
			
			view.Configure(config);
		}
		
		/// <summary>
		/// Row r of a section, counting from 0 after the header, shows items 2r and 2r+1.
		/// </summary>
		void SetupRowView(ICollectionViewElement element, SocialSectionType type)
		{
			SocialRowView view = element as SocialRowView;
			view.Configure(this);
			
			int section1Start = 0;
			int section2Start = section1Start + section1Length;
			int section3Start = section2Start + section2Length;
			
			switch(type)
			{
			case SocialSectionType.Gifts:
				GiftMessage[] gifts = new GiftMessage[2] {null,null}; // must do this in the beginning
				var giftIndex = element.Index - section1Start - 1; // always take the row into account (-1)
				gifts[0] = _gifts[giftIndex*2];
				// With 5 gifts, the row at index 3 has giftIndex 2, so it takes _gifts[4]; the
				// second slot stays null because 5 > 5 is false.
				if(_gifts.Count > giftIndex*2+1)
				{
					gifts[1] = _gifts[giftIndex*2+1];
				}
				else
				{
					gifts[1] = null;
				}
				view.SetupGiftRow (gifts[0], gifts[1]);
				break;
			case SocialSectionType.Requests:
				ReceivedRequestMessage[] requests = new ReceivedRequestMessage[2] {null,null}; // must do this in the beginning
				var requestIndex = element.Index - section2Start - 1; // always take the row into account (-1)
				requests[0] = _requests[requestIndex*2];
				if(_requests.Count > requestIndex*2+1)
				{
					requests[1] = _requests[requestIndex*2+1];
				}
				else
				{
					requests[1] = null;
				}
				view.SetupRequestRow (requests[0], requests[1]);
				break;
			case SocialSectionType.Friends:
				FBUserProfile[] friends = new FBUserProfile[2] {null,null}; // must do this in the beginning
				var friendIndex = element.Index - section3Start - 2; // always take the row and the search button into account (-2)
				// With the friends section starting at 7, index 10 gives friendIndex 1, so friends
				// 2 and 3.
				friends[0] = _friends[friendIndex*2];
				if(_friends.Count > friendIndex*2+1)
				{
					friends[1] = _friends[friendIndex*2+1];
				}
				else
				{
					friends[1] = null;
				}
				view.SetupFriendRow (friends[0], friends[1]);
				break;
			}
		}
		
		public void OnCleanupElement (ICollectionViewElement element){}
		
		#endregion ICollectionElementCallbackSubscriber
		
		#region ICollectionViewCellDataProvider
		
		/// <summary>
		/// Elements carry no data per index; rows get their items in OnSetupElement instead.
		/// </summary>
		public int GetElementData (int index)
		{
			return 0;
		}
		
		#endregion ICollectionViewCellDataProvider

		/// <summary>
		/// Section sizes in elements, counting headers and the search cell. They are 0 until
		/// SetupSectionLengths runs and do not change on selection changes, only on the next
		/// Refresh.
		/// </summary>
		int section1Length;
		int section2Length;
		int section3Length;
		
		/// <summary>
		/// (n + 1) / 2 rounds the row count up: 5 gifts give 3 rows plus a header, 4 in all. An
		/// empty list gives 0, which drops the section and its header.
		/// </summary>
		void SetupSectionLengths()
		{
			section1Length = 0;
			if(_gifts != null && _gifts.Count > 0)
				section1Length = ((_gifts.Count + 1)/2) + 1;  // Two per row  + header
			
			section2Length = 0;
			if(_requests != null && _requests.Count > 0)
				section2Length = ((_requests.Count + 1)/2) + 1; // Two per row + header
			
			section3Length = 0;
			if(_friends != null && _friends.Count > 0)
				section3Length = ((_friends.Count + 1)/2) + 2; // Two per row + header + search button
		}

		/// <summary>
		/// When nothing in the tapped section is selected it shows an error; otherwise it logs each
		/// selected id and presents a slider message with the selected count. Refresh then reloads
		/// the list in either case.
		/// </summary>
		public void HeaderTapped(SocialSectionType type)
		{
			switch(type)
			{
			case SocialSectionType.Gifts:
				Debug.Log("Implement collect and send back");
				if(_selectedGiftIds.Count == 0 ) NothingSelectedError();
				else
				{
					foreach(string giftId in _selectedGiftIds)
					{
						Debug.Log("I got a gift: " + giftId);
					}
					string title = string.Format(AppSharedStrings.SocialReceivedGifts, _selectedGiftIds.Count);
					MessageSliderViewController.Present(new MessageSliderViewController(title, socialImage), ViewPresentation.Immediate);
				}
				break;
			case SocialSectionType.Requests:
				Debug.Log("Implement answer requests");
				if(_selectedRequestIds.Count == 0 ) NothingSelectedError();
				else
				{
					foreach(string requestId in _selectedRequestIds)
					{
						Debug.Log("I got a help request: " + requestId);
					}
					string title = string.Format(AppSharedStrings.SocialSentGifts, _selectedRequestIds.Count);
					MessageSliderViewController.Present(new MessageSliderViewController(title, socialImage), ViewPresentation.Immediate);
				}
				break;
			case SocialSectionType.Friends:
				Debug.Log("Implement gift requests");
				if(_selectedFriendIds.Count == 0 ) NothingSelectedError();
				else
				{
					foreach(string friendId in _selectedFriendIds)
					{
						Debug.Log("I have a friend: " + friendId);
					}
					string title = string.Format(AppSharedStrings.SocialRequestedGifts, _selectedFriendIds.Count);
					MessageSliderViewController.Present(new MessageSliderViewController(title, socialImage), ViewPresentation.Immediate);
				}
				break;
			}
			Refresh();
		}

		void NothingSelectedError()
		{
			var controller = new MessageViewController (AppSharedStrings.FailMessageTitle, AppSharedStrings.FailMessageBodySocialNoSelections);
			MessageViewController.Present(controller, ViewPresentation.Immediate);
		}

		/// <summary>
		/// Selection changes reload only the section's header element, so its toggle recomputes
		/// allSelected without rebuilding the rows.
		/// </summary>
		public void AddSelectedGift(string giftId)
		{
			_selectedGiftIds.Add(giftId);
			RefreshSelectAll(SocialSectionType.Gifts);
		}
		
		public void RemoveSelectedGift(string giftId)
		{
			_selectedGiftIds.Remove(giftId);
			RefreshSelectAll(SocialSectionType.Gifts);
		}

		public void AddSelectedGiftRequest(string requestId)
		{
			_selectedRequestIds.Add(requestId);
			RefreshSelectAll(SocialSectionType.Requests);
		}
		
		public void RemoveSelectedGiftRequest(string requestId)
		{
			_selectedRequestIds.Remove(requestId);
			RefreshSelectAll(SocialSectionType.Requests);
		}

		public void AddSelectedFriend(string friendId)
		{
			// At the limit the friend is not added, a message naming FBRequestLimit is shown, and
			// the header is not reloaded.
			if(_selectedFriendIds.Count >= FBRequestLimit)
			{
				string text = string.Format(AppSharedStrings.FailMessageBodyTooManyFBFriends, FBRequestLimit);
				var controller = new MessageViewController (AppSharedStrings.FailMessageTitle, text);
				MessageViewController.Present (controller, ViewPresentation.Immediate);
			}
			else
			{
				_selectedFriendIds.Add(friendId);
				RefreshSelectAll(SocialSectionType.Friends);
			}
		}
		
		public void RemoveSelectedFriend(string friendId)
		{
			_selectedFriendIds.Remove(friendId);
			RefreshSelectAll(SocialSectionType.Friends);
		}

		/// <summary>
		/// Opens the friend-adding screen, then closes this dialog.
		/// </summary>
		public void SearchFriends()
		{
			NeighborAddFriendsViewController.Present(new NeighborAddFriendsViewController(true), ViewPresentation.Immediate);
			_controller.CloseDialog();
		}

		/// <summary>
		/// Turning the toggle on adds every item to the existing set, with friends capped at
		/// FBRequestLimit. Turning it off swaps in an empty set. Refresh then reloads the whole
		/// list through the parent view, so the row checkboxes match.
		/// </summary>
		public void SelectAllTapped(bool toggleOn, SocialSectionType type)
		{
			switch(type)
			{
			case SocialSectionType.Gifts:
				if(toggleOn) SelectAllGifts();
				else _selectedGiftIds = new HashSet<string>();
				break;
			case SocialSectionType.Requests:
				if(toggleOn) SelectAllRequests();
				else _selectedRequestIds = new HashSet<string>();
				break;
			case SocialSectionType.Friends:
				if(toggleOn) SelectAllFriends();
				else _selectedFriendIds = new HashSet<string>();
				break;
			}
			Refresh();
		}

		void SelectAllGifts()
		{
			foreach(GiftMessage gift in _gifts) 
			{
				_selectedGiftIds.Add(gift.giftId);
			}
		}

		void SelectAllRequests()
		{
			foreach(ReceivedRequestMessage request in _requests) 
			{
				_selectedRequestIds.Add(request.requestId);
			}
		}

		void SelectAllFriends()
		{
			foreach(FBUserProfile friend in _friends) 
			{
				// The limit is checked before each add, so the set never grows past FBRequestLimit
				// even when some ids were already selected.
				if(_selectedFriendIds.Count >= FBRequestLimit) break;
				_selectedFriendIds.Add(friend.Fbuid);
			}
		}

		/// <summary>
		/// Finds each section's header index from the cached lengths: gifts at 0, requests at
		/// section1Length, friends at section1Length + section2Length. With lengths 4 and 3 these
		/// are 0, 4 and 7.
		/// </summary>
		void RefreshSelectAll(SocialSectionType type)
		{
			int giftSelect = 0;
			int giftSectionEnd = giftSelect + section1Length;
			int requestSelect = giftSectionEnd;
			int requestSectionEnd = requestSelect + section2Length;
			int friendSelect = requestSectionEnd;
			switch(type)
			{
			case SocialSectionType.Gifts:
				_collectionView.ReloadIndex(giftSelect);
				break;
			case SocialSectionType.Requests:
				_collectionView.ReloadIndex(requestSelect);
				break;
			case SocialSectionType.Friends:
				_collectionView.ReloadIndex(friendSelect);
				break;
			}
		}
		
		/// <summary>
		/// Row items read these to set their initial checkbox state.
		/// </summary>
		public bool IsGiftSelected(GiftMessage gift)
		{
			return _selectedGiftIds.Contains(gift.giftId);
		}

		public bool IsRequestSelected(ReceivedRequestMessage request)
		{
			return _selectedRequestIds.Contains(request.requestId);
		}

		public bool IsFriendSelected(FBUserProfile friend)
		{
			return _selectedFriendIds.Contains(friend.Fbuid);
		}
    }
}

/*
 * Controls the neighbor slider, a horizontal row of Facebook friends who play the game. ShowView
 * reuses or creates the slider, sets the HUD to its neighbor state, hooks login and logout, starts
 * a fetch when connected, and makes NeighborView use this controller as its data source. When not
 * connected, the collection holds a single connect cell whose tap starts a Facebook login; when
 * connected, each cell is a fetched neighbor. OnViewDismiss unhooks the events, pops the
 * presentation stack and removes the neighbor HUD state.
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
	public class NeighborViewController : ICollectionElementDataProvider<FBUserProfile>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider, IViewEventSubscriber, IViewHideBeginSubscriber, IViewDismissSubscriber
	{
		ReusableView _popup;
		NeighborView _neighborView;
		
		/// <summary>
		/// Can become null after ContactsSuccess with null data; GetElementsCount and
		/// GetElementData check for that.
		/// </summary>
		List<FBUserProfile> _neighborList;
		
		public static Size cellSize = new Size(170, 200);
		
		public static void Present(NeighborViewController controller, ViewPresentation type)
		{
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type);
		}
		
		void ShowView()
		{
			ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("NeighborSlider", (ReusableView reusableView) => {
				Singleton<HUDStack>.Instance.Push(HUDStack.State.Neighbor);

				_popup = reusableView;
				
				ProfileEvents.OnLoginFinished += FBLoggedIn;
				ProfileEvents.OnLogoutFinished += FBLoggedOut;
				
				InitNeighborList();
							
				_neighborView = reusableView.GetComponent<NeighborView>();
				_neighborView.Configure(this);
				
				_popup.SubscribeToViewEvents(this);
				_popup.Show();
			});
		}
		
		void FBLoggedIn(UserProfile profile, string payload)
		{
			Refresh();
		}
		
		void FBLoggedOut(Provider provider)
		{
			Refresh();
		}
		
		void InitNeighborList()
		{
			// When not connected the list stays empty and no processing dialog appears.
			_neighborList = new List<FBUserProfile>();
			if(FacebookHelper.Instance.IsConnected) {
				FacebookHelper.Instance.GetFriendsPlayingGame(ContactsSuccess, ContactsFailed, PermissionFailed);
				
				ProcessingViewController.Present(new ProcessingViewController("ProcessingViewDialog"), ViewPresentation.Immediate);
			} 
		}
		
		public void ContactsSuccess(List<FBUserProfile> contactsData)
		{
			ProcessingViewController.Dismiss();
			
			// Stored as passed in, including null.
			_neighborList = contactsData;
			
			_neighborView.Refresh();
		}
		
		public void ContactsFailed(string message)
		{
			ProcessingViewController.Dismiss();
			
			_neighborView.ShowFailedView();
		}
		
		public void PermissionFailed(string permission, string message)
		{
			ProcessingViewController.Dismiss();
			
			_neighborView.ShowFailedView();
		}
		
		void Refresh()
		{
			// Starts a refetch, then reloads at once with the cleared list; the rows fill in when
			// ContactsSuccess reloads again.
			InitNeighborList();
			
			_neighborView.Refresh();
		}

		public void CloseSlider()
		{
			if (_popup != null) {
				_popup.Hide();
				// Cleared so that a second CloseSlider does nothing.
				_popup = null;
			}
		}

		public void ShowAddsFriend() 
		{
			if(FacebookHelper.Instance.IsConnected) {
				// The default constructor argument is false, so this opens the invitable-friends
				// list.
				NeighborAddFriendsViewController.Present(new NeighborAddFriendsViewController(), ViewPresentation.Immediate);
			} else {
				FBLoginViewController.Present(new FBLoginViewController(), ViewPresentation.Immediate);
			}
		}
		
		public void OnViewHideBegin(GameObject view)
		{
		}
		
		public void OnViewDismiss(GameObject view)
		{
			ProfileEvents.OnLoginFinished -= FBLoggedIn;
			ProfileEvents.OnLogoutFinished -= FBLoggedOut;

			if (Singleton<ViewPresentationManager>.Instance != null) {
				Singleton<ViewPresentationManager>.Instance.Pop();
			}
			
			if (Singleton<HUDStack>.Instance != null) {
				Singleton<HUDStack>.Instance.Remove(HUDStack.State.Neighbor);
			}
			
			view.GetComponent<ReusableView>().UnsubscribeToViewEvents(this);
		}
		
		public int GetElementsCount()
		{
			// Disconnected always means exactly one element, the connect cell, whatever the list
			// holds.
			if(!FacebookHelper.Instance.IsConnected) {
				return 1;
			}
			
			if(_neighborList == null) {
				return 0;
			}
			
			return _neighborList.Count;
		}
		
		public string GetElementName(int index)
		{
			if(!FacebookHelper.Instance.IsConnected && index == 0) {
				return "NeighborFBConnectCell";
			}
			return "NeighborCell";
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
		
		public Size GetContentSize()
		{
			// Width is the element count times 170 and height is 200. For example, 3 neighbors
			// give 510 by 200, and a disconnected user gives 170 by 200.
			return new Size(GetElementsCount() * cellSize.width, cellSize.height);
		}
		
		public void OnSetupElement(ICollectionViewElement element)
		{			
			if(!FacebookHelper.Instance.IsConnected) {
				if(element.Index == 0) {
					NeighborFBConnectView connectView = element as NeighborFBConnectView;
					// The connect reward is fixed at 20 here, unlike the add-friends dialog, which
					// uses SocialPointsCap.
					connectView.Configure(new NeighborFBConnectViewConfig {
						controller = this,
						connectReward = 20,
						showReward = true
					});
				} else {
					// Only index 0 exists while disconnected, so any other index just logs.
					Debug.LogWarning("Attempting to show too many neighbor cells for unconnected user");
				}
			} else {
				NeighborItemView view = element as NeighborItemView;
				FBUserProfile neighbor = GetElementData(element.Index);
				// Level is always 1 and only the first name is shown.
				view.Configure(new NeighborItemViewConfig {
					controller = this,
					showLevel = true,
					level = 1,
					name = neighbor.FirstName,
					imagePath = neighbor.PictureLink
				});
			}
		}
		
		public void OnCleanupElement(ICollectionViewElement element)
		{
			// The cell type is chosen at run time because both cell kinds can appear in this
			// collection.
			if(element is NeighborFBConnectView) {
				NeighborFBConnectView view = element as NeighborFBConnectView;
				view.CleanUp();
			} else {
				NeighborItemView view = element as NeighborItemView;
				view.CleanUp();
			}
		}
		
		public FBUserProfile GetElementData(int index)
		{
			if(_neighborList == null || index >= _neighborList.Count) {
				return null;
			}
			
			return _neighborList[index];
		}
		
		public void CellTapped(int index)
		{
		}
		
		public void FBConnectTapped() 
		{
			if(!FacebookHelper.Instance.IsConnected) {
				// The login processing dialog is presented before the login call starts.
				FBLoginProcessingViewController.Present(new FBLoginProcessingViewController("FBLoginProcessingDialog"), ViewPresentation.Immediate);
				FacebookHelper.Instance.Login(FBLoginSuccess, null);
			} else {
				Refresh();
			}
		}
		
		public void FBLoginSuccess(FBUserProfile profile)
		{
		}
	
	}
}

/*
 * Slider view for the neighbor list. Awake finds the CollectionView, and Configure makes the
 * controller both its data source and its element callback target and hides the failure panel.
 * Refresh reloads the rows, and the close and add-friends buttons forward to the controller.
 */
using Belsavel.Social;
using Belsavel.Core;
using UnityEngine;
using Soomla.Profile;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class NeighborView : MonoBehaviour, IConfigurable<NeighborViewController>
	{
		[SerializeField] GameObject _collectionContainer;
		[SerializeField] GameObject _connectionFailedView;
		
		CollectionView _collectionView;
		NeighborViewController _controller;
		
		void Awake()
		{
			_collectionView = _collectionContainer.gameObject.GetComponent<CollectionView>();
		}
		
		void Start()
		{
			Refresh();
		}
		
		/// <summary>
		/// Uses _collectionView, so it needs Awake to have run first.
		/// </summary>
		public void Configure(NeighborViewController controller)
		{
			_controller = controller;
			
			_collectionView.ElementCallbackSubscriber = _controller;
			_collectionView.DataProvider = _controller;
			
			_connectionFailedView.SetActive(false);
		}
		
		public void ShowFailedView()
		{
			_connectionFailedView.SetActive(true);
		}
		
		public void Refresh()
		{
			// Asks the controller again for the count and for every cell.
			_collectionView.ReloadData();
		}
		
		public void OnClosePressed()
		{
			_controller.CloseSlider();
		}
		
		public void OnAddFriendsPressed()
		{
			_controller.ShowAddsFriend();
		}
	}
}

/*
 * Row cell of the social list that holds two item slots. Each Setup*Row call first destroys
 * whatever either slot holds. It then loads the section's item prefab into the first slot, and
 * into the second only when a second item is given. Each loaded item view is configured from its
 * message or profile, together with the list controller and that item's current selection state.
 * Configure must run before any Setup call, because the item configs read selection state through
 * the controller.
 */
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Items;
using Belsavel.UI;
using UnityEngine;
using Soomla.Profile;

namespace Belsavel.Social
{
	public class SocialRowView : MonoBehaviour, ICollectionViewElement
	{
		[SerializeField]
		GameObject _cell1View;
		[SerializeField]
		GameObject _cell2View;

		SocialItemCollectionViewController _controller;
		
		public int Index { get; set; }
		
		public void Configure(SocialItemCollectionViewController controller)
		{
			_controller = controller;
		}
		
		public void CleanUp () {}

		/// <summary>
		/// Unity defers Destroy to the end of the frame, so iterating the child transforms while
		/// destroying them does not skip any child.
		/// </summary>
		void RemoveSubviews()
		{
			foreach(Transform child in _cell1View.transform) {
				Destroy(child.gameObject);
			}
			
			foreach(Transform child in _cell2View.transform) {
				Destroy(child.gameObject);
			}
		}





		#region Gifts
		
		public void SetupGiftRow(GiftMessage gift1, GiftMessage gift2)
		{
			// Clearing both slots first means the last row of an odd-sized section keeps slot two
			// empty, rather than still showing an item from an earlier setup.
			RemoveSubviews();
			
			SocialCurrencyGiftItemView view = null;
			// The view is configured only inside the load callback, once the instantiated object
			// exists; the slot's PrefabLoader component is removed there as well.
			PrefabLoader.InstantiateOnObject(_cell1View, "SocialCurrencyGiftCell", 
			                                 (obj) => 
			{ 
				view = obj.GetComponent<SocialCurrencyGiftItemView>();
				_cell1View.RemoveComponent<PrefabLoader>();
				ConfigureGiftRow(view, gift1);
			});
			if(gift2 != null)
			{
				SocialCurrencyGiftItemView view2 = null;
				PrefabLoader.InstantiateOnObject(_cell2View, "SocialCurrencyGiftCell", 
				                                 (obj) => 
				{ 
					view2 = obj.GetComponent<SocialCurrencyGiftItemView>(); 
					_cell2View.RemoveComponent<PrefabLoader>();
					ConfigureGiftRow(view2, gift2);
				});
			}
		}

		void ConfigureGiftRow(SocialCurrencyGiftItemView view, GiftMessage gift)
		{
			string imagePath = string.Empty;
			// A gift whose item id is not in CellBoardItemList leaves both image paths empty.
			if(Singleton<CellBoardItemList>.Instance.ContainsKey(gift.itemId))
			{
				ICellBoardItemMessage cellboardItem = Singleton<CellBoardItemList>.Instance.LoadById(gift.itemId);
				imagePath = cellboardItem.CellBoardItem.thumbnail;
			}

			// The gift's giftId goes into the config's requestId field, and the same thumbnail
			// fills both imagePath and giftImagePath.
			SocialCurrencyGiftItemViewConfig config = new SocialCurrencyGiftItemViewConfig {controller = _controller,
				requestId = gift.giftId, imagePath = imagePath, giftImagePath = imagePath, friendName = gift.senderName,
				giftAmount = gift.itemQuantity, defaultSelected = _controller.IsGiftSelected(gift)};
			
			view.Configure(config);
		}
		
		#endregion Gifts





		#region Help Requests
		
		/// <summary>
		/// Follows the same clear, load and configure flow as SetupGiftRow, using the request cell
		/// prefab.
		/// </summary>
		public void SetupRequestRow(ReceivedRequestMessage request1, ReceivedRequestMessage request2)
		{
			RemoveSubviews();
			
			SocialCurrencyRequestItemView view = null;
			PrefabLoader.InstantiateOnObject(_cell1View, "SocialCurrencyRequestCell", 
			                                 (obj) => 
			                                 { 
				view = obj.GetComponent<SocialCurrencyRequestItemView>();
				_cell1View.RemoveComponent<PrefabLoader>();
				ConfigureRequestRow(view, request1);
			});
			if(request2 != null)
			{
				SocialCurrencyRequestItemView view2 = null;
				PrefabLoader.InstantiateOnObject(_cell2View, "SocialCurrencyRequestCell", 
				                                 (obj) => 
				                                 { 
					view2 = obj.GetComponent<SocialCurrencyRequestItemView>(); 
					_cell2View.RemoveComponent<PrefabLoader>();
					ConfigureRequestRow(view2, request2);
				});
			}
		}
		
		void ConfigureRequestRow(SocialCurrencyRequestItemView view, ReceivedRequestMessage request)
		{
			// Every request item gets the same fixed image path.
			SocialCurrencyRequestItemViewConfig config = new SocialCurrencyRequestItemViewConfig {controller = _controller,
				requestId = request.requestId, imagePath = "level_up_backgr_wisk.png", friendName = request.senderName,
				defaultSelected = _controller.IsRequestSelected(request)};
			
			view.Configure(config);
		}
		
		#endregion Help Requests





		#region Friend Requests
		
		/// <summary>
		/// Follows the same flow as the other rows, using the friend cell prefab.
		/// </summary>
		public void SetupFriendRow(FBUserProfile friend1, FBUserProfile friend2)
		{
			RemoveSubviews();

			SocialFriendItemView view = null;
			PrefabLoader.InstantiateOnObject(_cell1View, "SocialAddFriendCell", 
			                                 (obj) => 
			                                 { 
				view = obj.GetComponent<SocialFriendItemView>();
				_cell1View.RemoveComponent<PrefabLoader>();
				ConfigureFriendRow(view, friend1);
			});
			if(friend2 != null)
			{
				SocialFriendItemView view2 = null;
				PrefabLoader.InstantiateOnObject(_cell2View, "SocialAddFriendCell", 
				                                 (obj) => 
				                                 { 
					view2 = obj.GetComponent<SocialFriendItemView>(); 
					_cell2View.RemoveComponent<PrefabLoader>();
					ConfigureFriendRow(view2, friend2);
				});
			}
		}

		void ConfigureFriendRow(SocialFriendItemView view, FBUserProfile friend)
		{
			// The display name joins the first and last names with a space; PictureLink becomes
			// the image path, and Fbuid is the id used for selection.
			SocialFriendItemViewConfig config = new SocialFriendItemViewConfig { controller = _controller,
				friendId = friend.Fbuid, friendName = friend.FirstName + " " + friend.LastName, imagePath = friend.PictureLink,
				defaultSelected = _controller.IsFriendSelected(friend)};

			view.Configure(config);
		}
		
		#endregion Friend Requests
	}
}

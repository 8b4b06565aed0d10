/*
 * Row in the friend picker. It shows a friend's picture, name and checkbox, and reports selection
 * changes to the controller by friend id.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game {
	public class NeighborAddFacebookFriendItemViewConfig {
		public NeighborAddFriendsViewController controller;
		
		public string friendId;
		public string imagePath;
		public string friendName;
		
		public bool defaultSelected;
	}
	
	public class NeighborAddFacebookFriendItemView : MonoBehaviour, IConfigurable<NeighborAddFacebookFriendItemViewConfig>, ICollectionViewElement {
		[SerializeField] private Toggle _selection;
		[SerializeField] private Image _friendImage;
		[SerializeField] private FontController _friendName;

		private NeighborAddFriendsViewController _controller;
		private string _friendId;
		
		public void Configure(NeighborAddFacebookFriendItemViewConfig config) {
			_controller = config.controller;
			_friendId = config.friendId;
			
			// Sets the initial checkbox state from the config.
			_selection.SetIsOn(config.defaultSelected);
			_friendImage.AsyncLoadSprite(config.imagePath);
			_friendName.text = config.friendName;
		}
		
		public int Index {
			get; set;
		}
		
		public void CleanUp() {}
		
		#region UI Controls
		public void OnToggled(bool toggleOn) {
			// Returns without reporting when WasTouched is false, so the controller hears only
			// about changes on a touched toggle.
			if (!_selection.WasTouched()) {
				return;
			}
			
			// On selects the friend id and off removes it, so the controller's set follows the
			// checkbox.
			if (toggleOn) {
				_controller.AddSelectedFriend(_friendId);
			}
			else {
				_controller.RemoveSelectedFriend(_friendId);
			}
		}
		#endregion
	}
}

/*
 * Row for one friend with a selection toggle keyed by friend id. Configure sets the toggle state,
 * the picture and the name, and OnToggled forwards to AddSelectedFriend or RemoveSelectedFriend
 * only when _selection.WasTouched() is true.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine.UI;
using UnityEngine;

namespace Belsavel.Social
{
	public class SocialFriendItemViewConfig {
		public SocialItemCollectionViewController controller;
		public string friendId;
		public string imagePath;
		public string friendName;
		public bool defaultSelected;
	}
	
	public class SocialFriendItemView : MonoBehaviour, IConfigurable<SocialFriendItemViewConfig> {
		[SerializeField] Toggle _selection;
		[SerializeField] Image _friendImage;
		[SerializeField] FontController _friendName;
		
		SocialItemCollectionViewController _controller;
		string _friendId;
		
		public void Configure(SocialFriendItemViewConfig config)
		{
			_controller = config.controller;
			
			_friendId = config.friendId;
				
			_selection.SetIsOn(config.defaultSelected);
						
			_friendImage.AsyncLoadSprite(config.imagePath);
			
			_friendName.text = config.friendName;
		}
		
		public void CleanUp()
		{
		}
		
		public void OnToggled(bool toggleOn)
		{
			// A change that WasTouched does not report leaves the controller's selection
			// unchanged.
			if(!_selection.WasTouched()) {
				return;
			}
			
			if(toggleOn) {
				_controller.AddSelectedFriend(_friendId);
			} else {
				_controller.RemoveSelectedFriend(_friendId);
			}
		}
	}
}

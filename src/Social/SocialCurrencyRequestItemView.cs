/*
 * Row for a currency request from a friend, with a selection toggle keyed by request id. Configure
 * sets the toggle state, the friend picture and the name, and SetToggle lets the controller change
 * the state from code. OnToggled forwards to AddSelectedGiftRequest or RemoveSelectedGiftRequest
 * only when _selection.WasTouched() is true.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine.UI;
using UnityEngine;

namespace Belsavel.Social
{
	public class SocialCurrencyRequestItemViewConfig {
		public SocialItemCollectionViewController controller;
		public string requestId;
		public string imagePath;
		public string friendName;
		public string giftImagePath;
		public bool defaultSelected;
	}
	
	public class SocialCurrencyRequestItemView : MonoBehaviour, IConfigurable<SocialCurrencyRequestItemViewConfig> {
		[SerializeField] Toggle _selection;
		[SerializeField] Image _friendImage;
		[SerializeField] FontController _friendName;
		
		SocialItemCollectionViewController _controller;
		string _requestId;
		
		public void Configure(SocialCurrencyRequestItemViewConfig config)
		{
			_controller = config.controller;
			
			_requestId = config.requestId;
				
			_selection.SetIsOn(config.defaultSelected);
						
			_friendImage.AsyncLoadSprite(config.imagePath);
			
			_friendName.text = config.friendName;
		}
		
		public void CleanUp()
		{
		}
		
		public void SetToggle(bool toggleOn)
		{
			// Changes the toggle from code; OnToggled still forwards only when WasTouched is true.
			_selection.SetIsOn(toggleOn);
		}
		
		public void OnToggled(bool toggleOn)
		{
			if(!_selection.WasTouched()) {
				return;
			}
			
			if(toggleOn) {
				_controller.AddSelectedGiftRequest(_requestId);
			} else {
				_controller.RemoveSelectedGiftRequest(_requestId);
			}
		}
	}
}

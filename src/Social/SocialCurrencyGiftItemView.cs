/*
 * Row for a received currency gift with a selection toggle. Configure sets the toggle from
 * defaultSelected, loads the friend and gift pictures, and writes the name and the amount with an
 * x prefix; for example, 5 shows as x5. A toggle change is forwarded by request id to
 * AddSelectedGift or RemoveSelectedGift only when _selection.WasTouched() is true.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine.UI;
using UnityEngine;

namespace Belsavel.Social
{
	public class SocialCurrencyGiftItemViewConfig {
		public SocialItemCollectionViewController controller;
		public string requestId;
		public string imagePath;
		public string friendName;
		public int giftAmount;
		public string giftImagePath;
		public bool defaultSelected;
	}
	
	public class SocialCurrencyGiftItemView : MonoBehaviour, IConfigurable<SocialCurrencyGiftItemViewConfig> {
		[SerializeField] Toggle _selection;
		[SerializeField] Image _friendImage;
		[SerializeField] Image _giftImage;
		[SerializeField] FontController _friendName;
		[SerializeField] FontController _giftText;
		
		SocialItemCollectionViewController _controller;
		string _requestId;
		
		public void Configure(SocialCurrencyGiftItemViewConfig config)
		{
			_controller = config.controller;
			
			_requestId = config.requestId;
				
			// Sets the initial state; OnToggled forwards changes only when WasTouched is true.
			_selection.SetIsOn(config.defaultSelected);
						
			_friendImage.AsyncLoadSprite(config.imagePath);
			
			_giftImage.AsyncLoadSprite(config.giftImagePath);
			
			_friendName.text = config.friendName;
			_giftText.text = "x" + config.giftAmount;
		}
		
		public void CleanUp()
		{
		}
		
		public void OnToggled(bool toggleOn)
		{
			// Without a touch the change is not reported to the controller.
			if(!_selection.WasTouched()) {
				return;
			}
			
			if(toggleOn) {
				_controller.AddSelectedGift(_requestId);
			} else {
				_controller.RemoveSelectedGift(_requestId);
			}
		}
	}
}

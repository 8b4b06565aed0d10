/*
 * Fills a dialog's fixed set of info slots from the controller's image map, showing one slot per
 * entry and hiding the rest. The close button routes back to the controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Belsavel.UI;
using Belsavel.Audio;
using Belsavel.Core;
using Belsavel.Shop;
using Belsavel.Rewards;

namespace Belsavel.Game
{
	public class PartsInfoView : MonoBehaviour, IConfigurable<PartsInfoViewController>
	{
		private PartsInfoViewController _controller;

		[SerializeField]
		private List<GameObject>				_infoViews;
		[SerializeField]
		private List<Image>						_partImages;
		[SerializeField]
		private List<Image>						_customerImages;
		
		public void Configure(PartsInfoViewController controller)
		{
			_controller	= controller;
			
			var views = _controller.GetPartImageViews();

			int index= 0;
			foreach (var view in views)
			{
				// Entries beyond the slot count are dropped. _partImages and _customerImages must
				// be at least as long as _infoViews.
				if (_infoViews.Count > index)
				{
					_infoViews[index].SetActive(true);
				
					_partImages[index].AsyncLoadSprite(view.Key);
					_customerImages[index].AsyncLoadSprite(view.Value);
					index++;
				}
				else
				{
					break;			
				}
			}
			
			// Continues from the first unused slot: 2 entries with 4 slots hide slots 2 and 3.
			for (; index < _infoViews.Count; index++)
			{
				_infoViews[index].SetActive(false);
			}
		}
		
		public void OnClosePressed()
		{
			_controller.CloseDialog();
		}
	}
}

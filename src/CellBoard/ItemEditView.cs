using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.Game;

namespace Belsavel.CellBoard 
{
	/// <summary>
	/// Item edit view.
	/// This dialog view that lets user to edit an item is controlled by this script.
	/// </summary>
	public class ItemEditView : MonoBehaviour, IConfigurable<ItemEditViewController>
	{
        #region Members
		ItemEditViewController 	_controller;
		public Vector2			screenPosition = new Vector2(0.0f, 0.0f);
		
		[SerializeField] private Button _storeButton;
		[SerializeField] private Button _rotateButton;
		[SerializeField] private Button _sellButton;
        #endregion // Members


        #region IConfigurable implementation
		public void Configure(ItemEditViewController controller)
		{
			_controller = controller;
			// The panel starts at its set screen position before following the item.
			gameObject.transform.position = screenPosition;
			
			// Wall, wall decoration and door items take 450 + 180 = 630 height instead of 450,
			// keeping the panel clear of them.
			if(_controller.IsWallItem())
			{
				MoveUpView();
			}
			else
			{
				ResetView();
			}
		}
        #endregion // IConfigurable implementation
		
		/// <summary>
		/// Turns the panel on or off and, if it has a canvas group, also blocks or allows input to
		/// match.
		/// </summary>
		public void SetActive(bool active)
		{
			gameObject.SetActive(active);
			
			if(!gameObject.HasComponent<CanvasGroup>())
				return;
			
			gameObject.GetComponent<CanvasGroup>().interactable = active;
		}
		
		/// <summary>
		/// Refreshes each button from what the item currently allows; call after the item changes.
		/// </summary>
		public void VerifyEnabled()
		{
			_storeButton.interactable = _controller.IsStoreEnabled();
			_rotateButton.interactable = _controller.IsRotateEnabled();
			_sellButton.interactable = _controller.IsSellEnabled();
		}
		

		#region Public Methods
		/// <summary>
		/// Raises the rotate tapped event.
		/// Callback linked to the Pressed() action for the Rotate Button
		/// </summary>
		public void RotateTapped()
		{
			_controller.RotateTapped();
		}

		/// <summary>
		/// Raises the store tapped event.
		/// Callback linked to the Pressed() action for the Store Button
		/// </summary>
		public void StoreTapped()
		{
			_controller.StoreTapped();
		}

		/// <summary>
		/// Raises the sell tapped event.
		/// Callback linked to the Pressed() action for the Sell Button
		/// </summary>
		public void SellTapped()
		{
			_controller.SellTapped();
		}
		#endregion // Public Methods
		
		/// <summary>
		/// Shared base size of the panel: 360 wide and 450 high, with 180 added for wall items.
		/// </summary>
		static float viewOrgWidth = 360.0f;
		static float viewOrgHeight = 450.0f;
		static float viewHeightOffset = 180.0f;
		private void MoveUpView()
		{
			gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2 (viewOrgWidth, viewOrgHeight + viewHeightOffset);
		}
		
		/// <summary>
		/// Resizing in both branches resets a reused panel that was enlarged for a previous wall
		/// item.
		/// </summary>
		private void ResetView()
		{
			gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2 (viewOrgWidth, viewOrgHeight);
		}
	}
}

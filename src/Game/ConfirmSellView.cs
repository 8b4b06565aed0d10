using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// Confirm sell view.
	/// This dialog view that lets player to confirm the sell of an item is controlled by this script.
	/// </summary>
	public class ConfirmSellView : MonoBehaviour, IConfigurable<ConfirmSellViewController>
	{
		#region Members
		/// <summary>
		/// Dialog view asking the player to confirm selling an item; it only shows what its
		/// controller supplies.
		/// </summary>
		[SerializeField] private Image _itemImage;
		[SerializeField] private FontController _nameText;
		[SerializeField] private FontController _sellAmountText;

		ConfirmSellViewController _controller;
		#endregion // Members


		#region Unity Callbacks
        /// <summary>
        /// Unity callback that fires when all scripts have awoken.
        /// </summary>
        void Start()
        {
			// Filled in Start rather than Configure, so Configure must be called before the first
			// frame of the view.
			_itemImage.AsyncLoadSprite(_controller.GetImagePath());
			_nameText.text = _controller.GetName();
			// Shows 0 when the controller has no item loaded.
			_sellAmountText.text = _controller.GetSellAmount().ToString();
        }
        #endregion // Unity Callbacks

		
        #region IConfigurable implementation
		public void Configure(ConfirmSellViewController controller)
		{
			_controller = controller;
		}
        #endregion // IConfigurable implementation
		

		#region Public Methods
		/// <summary>
		/// Raises the confirm pressed event.
		/// Callback linked to the Pressed() action for the Confirm Button
		/// </summary>
		public void OnConfirmPressed()
		{
			// The controller decides whether the sale goes through and closes the dialog.
			_controller.ConfirmSell();
        }

		/// <summary>
		/// Raises the cancel pressed event.
		/// Callback linked to the Pressed() action for the Close Button
		/// </summary>
		public void OnClosePressed()
		{
			_controller.CloseDialog();
		}
		#endregion // Public Methods
	}
}

/*
 * Cell view for one currency shop package. Configure fills the name, amount, bonus and cost labels
 * and loads the image from a config built by CurrencyShopItemViewController. It keeps the
 * controller so buy presses are forwarded to it. SetInteractable toggles every assigned buy button
 * so input can be blocked while a purchase is pending.
 */
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
	public class CurrencyShopItemViewConfig
	{
		public int index;
		public int amount;
		public int bonusAmount;
		public string packageName;
		public string cost;
		public string imagePath;
		public CurrencyShopItemViewController controller;
	}

    /// <summary>
    /// This view class for CurrencyShopItemView should be used to handle showing replacements when special deals are running.
    /// </summary>
    public class CurrencyShopItemView : MonoBehaviour, IConfigurable<CurrencyShopItemViewConfig>
    {
        [SerializeField] private GameObject _bonusView;
        [SerializeField] private GameObject _tagView;
        [SerializeField] private Image _itemImage;
        [SerializeField] private FontController _nameText;
        [SerializeField] private FontController _amountText;
        [SerializeField] private FontController _bonusAmountText;
        [SerializeField] private FontController _costText;
        [SerializeField] private Button[] _buyButtons;

        private CurrencyShopItemViewController _controller;
        public void Configure(CurrencyShopItemViewConfig config)
        {
			_controller = config.controller;
            _nameText.text = config.packageName;

            // A zero or negative amount leaves the label blank instead of showing 0.
            _amountText.text = config.amount <= 0 ? string.Empty : config.amount.ToString();

            // Example: a bonusAmount of 50 shows the bonus view with "+50 Free!". A value of 0 or
            // less hides the bonus view entirely.
            if (config.bonusAmount > 0)
            {
                _bonusView.SetActive(true);
                _bonusAmountText.text = "+" + config.bonusAmount + " Free!";
            }
            else
            {
                _bonusView.SetActive(false);
            }

			_costText.text = config.cost;
			_itemImage.AsyncLoadSprite (config.imagePath);
        }

		/// <summary>
		/// UI button callback. The press goes to the controller, which starts the purchase.
		/// </summary>
		public void OnBuyButtonPressed()
		{
			_controller.OnBuyButtonPressed ();
		}

		public void SetInteractable (bool interactable)
		{
            // A null array returns early, and an empty one simply loops zero times.
            if (_buyButtons == null) {
                return;
            }

            foreach (var button in _buyButtons)
            {
                button.interactable = interactable;
            }
        }
    }
}

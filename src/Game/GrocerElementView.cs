using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	/// <summary>
	/// One shop page of the grocer carousel ("GrocerCell"): the shop's name, grocer and header
	/// pictures, its ingredient rows (copies of the page's inactive row template) and the upgrade
	/// button. A GrocerElementViewController configures it each time the page shows a shop.
	/// </summary>
	public class GrocerElementView : MonoBehaviour, IConfigurable<GrocerElementViewController>, ICollectionViewElement
	{
		[SerializeField]
		private FontController _grocerNameText;
		[SerializeField]
		private Image _npcImage;
		[SerializeField]
		private Image _headerImage;
		[SerializeField]
		private GameObject _upgradeContainer;
		[SerializeField]
		private RectTransform _itemsContainer;
		[SerializeField]
		private GrocerItemView _itemTemplate;

		private readonly List<GrocerItemView> _itemViews = new List<GrocerItemView>();
		private GrocerElementViewController _controller;

		public int Index { get; set; }

		/// <summary>
		/// Rows are made as needed and kept; rows beyond the shop's ingredients are hidden.
		/// </summary>
		public void Configure(GrocerElementViewController controller)
		{
			_controller = controller;
			GrocerElementInventoryModel model = _controller.Model;

			_grocerNameText.text = model.GrocerName;
			_npcImage.AsyncLoadSprite(model.NpcThumbnail);
			_headerImage.AsyncLoadSprite(model.ShopHeaderThumbnail);
			_upgradeContainer.SetActive(model.ShouldShowUpgradeContainer && model.UpgradeModel.HasUpgrade);

			List<GrocerItem> items = model.GrocerItems;
			while (_itemViews.Count < items.Count)
			{
				GrocerItemView itemView = Instantiate(_itemTemplate);
				itemView.transform.SetParent(_itemsContainer, false);
				itemView.name = "Item" + _itemViews.Count;
				_itemViews.Add(itemView);
			}
			for (int i = 0; i < _itemViews.Count; i++)
			{
				bool used = i < items.Count;
				_itemViews[i].gameObject.SetActive(used);
				if (used)
				{
					_itemViews[i].Configure(_controller, i, items[i], model);
				}
			}
		}

		public void OnUpgradeClicked()
		{
			_controller.OnUpgradeTapped();
		}
	}
}

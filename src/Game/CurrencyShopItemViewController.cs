using System;
using Belsavel.Core;
using Belsavel.Shop;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	public partial class CurrencyShopItemViewController
	{
        GameObject _parentObject;
		ICurrencyShopItem _item;
        bool _isSpecialView;
        bool _isFavor;
        int _index;

        CurrencyShopViewController _parentController;
        CurrencyShopItemView   _view;

        public CurrencyShopItemViewController(GameObject parentObject, CurrencyShopViewController parentController, ICurrencyShopItem item, 
                                              bool isSpecialView, bool isFavor, int index)
        {
			_parentObject   = parentObject;
			_parentController = parentController;
			_item           = item;
            _isSpecialView  = isSpecialView;
            _isFavor        = isFavor;
            _index          = index;
        }
        
        public static void Present(CurrencyShopItemViewController controller)
        {
            controller.ShowView();
        }

        /// <summary>
        /// Start the actual showing of the view. It loads the appropriate prefab depending on
        /// if the user is purchasing a coin bundle, favor bundle or if the purchase is on a special
        /// treatment period.
        /// </summary>
        public void ShowView()
        {
            // Gem cell is the default; the other prefabs depend on the favor and special flags.
            string prefabName = "CurrencyShopGemCell";

            if (_isFavor)
            {
                if (_isSpecialView)
                {
                    prefabName = "CurrencyShopGemSpecialCell";
                }
            }
            else
            {
                if (_isSpecialView)
                {
                    prefabName = "CurrencyShopCoinSpecialCell";
                }
                else
                {
                    prefabName = "CurrencyShopCoinCell";
                }
            }

			// A null item is replaced by an empty default so the getters below never hit null.
			_item = _item ?? new DefaultItem ();

            // Instantiate prefab at the parent object view and Configure and Load it
            PrefabLoader.InstantiateOnObject(_parentObject, prefabName, obj =>
            {
                _view = obj.GetComponent<CurrencyShopItemView>();
                ReloadData();
            });
        }

		public void HandlePurchasePending()
		{
			// Pending and complete calls before the prefab loads do nothing, and a view loaded
			// later starts interactable.
			if (_view == null) return;
			_view.SetInteractable (false);
		}

		public void HandlePurchaseComplete()
		{
			if (_view == null) {
				return;
			}
			_view.SetInteractable (true);
		}

        public int Index
        {
            get { return _index; }
        }

        public bool IsFavor
        {
            get { return _isFavor; }
        }

        #region ICurrencyShopConfirmPurchaseDelegate Implementations
        /// <summary>
        /// Returns the position of the view. This is useful so that CurrencyShopAnimatedCoinViewController can build
        /// the start and end position of the coin-tween animation.
        ///
        /// Because CurrencyShopItemView is fragmented the position is split up into 2 parts: CurrencyShopItemView's
        /// local position to its parent, and then its parent's local position to the current context's parent:
        /// CurrencyShopViewController.
        /// 
        /// Then its relative to the current Controller.
        /// </summary>
        public Vector3 ItemViewPosition
        {
			get {
				// Sum of the view's local offset, its parent's local offset and the container
				// position gives the coordinates of the controller's root.
				return _view.GetComponent<RectTransform> ().transform.localPosition
					+ _parentObject.GetComponent<RectTransform> ().transform.localPosition
					+ _parentController.ItemContainerPosition;
			}
        }

		#endregion

		// ICurrencyShopItem
		public string GetPackageName()
		{
			return _item.Name;
		}

		public int GetAmount()
		{
			return _item.RewardAmount;
		}

		public string GetCost()
		{
			return _item.PriceString;
		}

		public string GetImagePath()
		{
            if (_isFavor) 
            {
                // Image names are 1-based: index 0 maps to "iap_gem_1.png".
                return "iap_gem_" + (_index + 1) + ".png";
            }
            return "iap_coin_" + (_index + 1) + ".png";
		}

		public int GetBonusAmount()
		{
            return 0;
		}

		public void ShowPurchaseConfirmation()
		{
			var controller = new CurrencyShopConfirmationViewController (GetImagePath(), GetAmount(), _isFavor, this);
			CurrencyShopConfirmationViewController.Present(controller, ViewPresentation.Immediate);
		}

        public void ReloadData()
        {
			// Requires the view to be loaded; calling this before the prefab callback throws.
			_view.Configure(new CurrencyShopItemViewConfig {
				packageName = GetPackageName(),
				amount = GetAmount(),
				cost = GetCost(),
				imagePath = GetImagePath(),
				bonusAmount = GetBonusAmount(),
				controller = this,
				index = _index
			});
        }

        /// <summary>
        /// When the Purchase Button of a Currency item (a L specific deal, normal, or special category) has been
        /// pressed. This is a UI event callback.
        /// </summary>
        public void OnBuyButtonPressed()
        {
			// Locks every shop item before the purchase starts; each of the three callbacks
			// unlocks them again.
			_parentController.HandlePurchasePending ();
			_item.Purchase(PurchaseSuccessCallback, PurchaseErrorCallback, CancelPurchaseCallback);
		}

        /// <summary>
        /// Called after the confirmation view after purchase has closed.
        /// </summary>
        public void PurchaseConfirmClosed()
        {
            _parentController.PurchaseConfirmClosed(this);
        }


		private void PurchaseSuccessCallback(string successMsg)
		{
			ProcessingViewController.Dismiss ();
			ShowPurchaseConfirmation();        
			_parentController.HandlePurchaseComplete();
		}
		
		private void PurchaseErrorCallback(string errorMsg)
		{	
			var viewController = new MessageViewController ("Oh Darn!", errorMsg);
			MessageViewController.Present(viewController, ViewPresentation.Immediate);
			_parentController.HandlePurchaseComplete();
		}
		
		private void CancelPurchaseCallback()
		{
			_parentController.HandlePurchaseComplete();
		}

		private partial class DefaultItem : ICurrencyShopItem
		{
			public string Name {
				get { return string.Empty; }
			}

			public int Price {
				get {
					return 0;
				}
			}

			public string PriceString {
				get {
					return string.Empty;
				}
			}

			public int RewardAmount {
				get {
					return 0;
				}
			}

			public int ItemId {
				get { return 0; }
			}
		}
	}
}

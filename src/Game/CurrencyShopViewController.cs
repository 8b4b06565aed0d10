/*
 * Controls the currency shop dialog. It opens the view through the presentation queue, builds
 * sorted coin and gem package lists, binds them to the view's item slots, and relays purchase
 * progress to each item controller. Coin packages come from a local list, while gem packages
 * arrive through an asynchronous store product request whose failure sets an error flag and shows
 * the error panel. Dismissing the dialog pops the presentation queue, restores the HUD and clears
 * the item controllers.
 */
using UnityEngine;
using Belsavel.Core;
using System.Collections.Generic;
using Belsavel.Shop;
using Belsavel.UI;

namespace Belsavel.Game
{
    public class CurrencyShopViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        private CurrencyShopView _shopView;
        /// <summary>
        /// Item controllers from the latest presentation; each presentation clears this list first,
        /// so purchase notifications reach only that set.
        /// </summary>
        List<CurrencyShopItemViewController> _itemViewControllers = new List<CurrencyShopItemViewController>();
        /// <summary>
        /// Set when the store product request fails; ShowGemShop checks it to decide on the error
        /// panel.
        /// </summary>
        private bool _hasGemProductLoadError = false;
        
        public bool openToGems = false;
        
        /// <summary>
        /// Queues ShowView rather than creating the dialog at once; OnViewDismiss pops the entry.
        /// </summary>
        public static void Present(CurrencyShopViewController controller, ViewPresentation type)
        {
            Singleton<ViewPresentationManager>.Instance.
                Push(controller.ShowView, type, 0f);
        }
        
        void Refresh()
        {
            _shopView.Refresh();
        }
        
        public void ShowView()
        {
            // Reset before Configure so a new dialog doesn't open on an error left from an earlier
            // one.
            _hasGemProductLoadError = false;
            ViewManagerRegistry.MainViewManager.Create<Dialog>("CurrencyShopDialog", (dialog) => {
                // Hides the HUD while the dialog is open; OnViewDismiss removes this same state.
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);
                _shopView = dialog.GetComponent<CurrencyShopView>();
                _shopView.Configure(this);
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            // Each singleton is null-checked, so dismissal still clears and unsubscribes when one
            // is absent.
            if (Singleton<ViewPresentationManager>.Instance != null) {
                Singleton<ViewPresentationManager>.Instance.Pop();
            }
            if (Singleton<HUDStack>.Instance != null) {
                Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
            }                
            _itemViewControllers.Clear();
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }
        
        /// <summary>
        /// Binds at once from the local coin package list.
        /// </summary>
        public void PresentCoinItemViewControllers(List<GameObject> itemViews)
        {
            List<ICurrencyShopItem> items = MakeCoinPackageList();
            PresentCurrencyShopItemViewControllers(itemViews, items, false);
        }
        
        /// <summary>
        /// Items are bound only when the product list arrives, which may be after this method
        /// returns; a failure skips binding and shows the error panel.
        /// </summary>
        public void PresentGemItemViewControllers(List<GameObject> itemViews)
        {
            // Cleared before each request so a reload starts without the earlier failure.
            _hasGemProductLoadError = false;
            Singleton<StoreProductManager>.Instance.RequestStoreProductList((StoreProduct[] productList) => {
                List<ICurrencyShopItem> items = MakeFavorPackageList(productList);
                PresentCurrencyShopItemViewControllers(itemViews, items, true);
            }, () => {
                _hasGemProductLoadError = true;
                _shopView.ShowError();
            });
        }

        List<ICurrencyShopItem> MakeCoinPackageList()
        {
            List<ICurrencyShopItem> productList = new List<ICurrencyShopItem>();
                          
            foreach(AppCoinPackageMessage coinPackage in Singleton<AppCoinPackageList>.Instance.CoinPackages)
            {
                AppCoinPackage package = new AppCoinPackage(coinPackage);
                productList.Add(package);
            }
                        
            // Cheapest package first, so it fills the first slot.
            productList.Sort(delegate(ICurrencyShopItem itemA, ICurrencyShopItem itemB) {
                return itemA.Price.CompareTo(itemB.Price);
            });
            
            return productList;   
        }
        
        List<ICurrencyShopItem> MakeFavorPackageList(StoreProduct[] storeProductList)
        {
            List<ICurrencyShopItem> productList = new List<ICurrencyShopItem>();
                          
            foreach(StoreProduct storeProduct in storeProductList)
            {
                // Store products that are not favor packages are left out of the gem shop.
                if (!storeProduct.IsFavorPackage) {
                    continue;
                }

                FavorPackage package = new FavorPackage(storeProduct);
                productList.Add(package);
            }
                        
            productList.Sort(delegate(ICurrencyShopItem itemA, ICurrencyShopItem itemB) {
                return itemA.Price.CompareTo(itemB.Price);
            });
            
            return productList;   
        }
        
        void PresentCurrencyShopItemViewControllers(List<GameObject> itemViews, List<ICurrencyShopItem> productList, bool isFavor)
        {
            _itemViewControllers.Clear();
            // One controller per slot, not per product: with 6 slots and 4 products, slots 4 and 5
            // get a null product, and only slot 5 is flagged as last.
            for(int i = 0; i < itemViews.Count; i++)
            {
                ICurrencyShopItem product = i < productList.Count ? productList[i] : null;
                bool isLastItem = i == itemViews.Count - 1;
                
                CurrencyShopItemViewController controller = 
                    new CurrencyShopItemViewController(itemViews[i], this, product, isLastItem, isFavor, i);
                
                CurrencyShopItemViewController.Present(controller);
                _itemViewControllers.Add(controller);
            }
        }

        public Vector3 ItemContainerPosition
        {
            get {
                return _shopView.ItemContainerViewPosition;
            }
        }

        public void ShowCoinShop()
        {
            _shopView.ShowCoinShop();
        }
        
        public void ShowGemShop()
        {
            _shopView.ShowGemShop();
        }
        
        public int GetCashAmount() {
            return UserInfo.Instance.Cash;
        }
        
        public int GetFavorAmount() {
            return UserInfo.Instance.FavorAmount;
        }

        public bool HasGemShopError() {
            return _hasGemProductLoadError;
        }

        /// <summary>
        /// The gem shop opens only at or above HomeFavorButtonMinLevel, the same level the locked
        /// message quotes.
        /// </summary>
        public bool CanAccessGemShop() {
            return UserInfo.Instance.Level >= AppConstants.Instance.HomeFavorButtonMinLevel;
        }
        
        public void CloseDialog() {
            _shopView.GetComponent<Dialog>().Hide();
        }
        
        /// <summary>
        /// Animates coins from the chosen item to the matching HUD balance, then turns off input on
        /// the whole shop canvas.
        /// </summary>
        public void PurchaseConfirmClosed(CurrencyShopItemViewController controller) {
            Vector3 hudPosition;
            if (controller.IsFavor) {
                hudPosition = _shopView.GemHudRectPosition;
            } else {
                hudPosition = _shopView.CoinHudRectPosition;
            }
            
            CurrencyShopAnimatedCoinViewController coinViewController = 
                new CurrencyShopAnimatedCoinViewController(
                _shopView.gameObject, 
                controller.IsFavor,
                _shopView.purchaseAnimationDuration,
                _shopView.purchaseAnimationMultiplier,
                controller.ItemViewPosition,
                hudPosition,
                controller.Index);
            CurrencyShopAnimatedCoinViewController.Present(coinViewController);
            
            _shopView.gameObject.GetComponent<CanvasGroup>().interactable = false;
        }

        public void ShowGemShopLockedMessage() {
            // Fills the locked-item format with the gem store name and the required level.
            string message = string.Format(AppSharedStrings.ItemLockedMessageFormat, 
                                          AppSharedStrings.GemStore, 
                                          AppConstants.Instance.HomeFavorButtonMinLevel);
            MessageViewController controller = new MessageViewController(AppSharedStrings.FailMessageTitle, 
                                                                         message, 
                                                                         "MessageDialog");
            MessageViewController.Present(controller, ViewPresentation.Immediate);
        }

        public void HandlePurchasePending()
        {
            // Shows the processing dialog before telling each item controller that a purchase is
            // pending.
            ProcessingViewController.Present(new ProcessingViewController("ProcessingViewDialog"), ViewPresentation.Immediate);
            foreach(CurrencyShopItemViewController controller in _itemViewControllers)
            {
                controller.HandlePurchasePending();
            }
        }

        
        public void HandlePurchaseComplete()
        {
            // Closes the processing dialog, notifies the item controllers, then refreshes the
            // balances in the HUD text.
            ProcessingViewController.Dismiss();
            foreach(CurrencyShopItemViewController controller in _itemViewControllers)
            {
                controller.HandlePurchaseComplete();
            }
            
            Refresh();
        }
    }
}

/*
 * Keeps the list of buyable products by joining the server's product list from the game context
 * with the product data that Google Play returns. A nested model watches the "StoreProductList"
 * context key. Each update recomputes the sale flag and calls ReloadStoreProducts, which asks the
 * store for data on those ids. Callers of RequestStoreProductList get the cached array at once, or
 * are queued on multicast delegates that are answered and reset when the request ends.
 * InitGameContextModel must run first, because it creates the nested model that HasProductsOnSale
 * and reloads read.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.GameContext;

namespace Belsavel.Shop
{
    public class StoreProductManager : Singleton<StoreProductManager>, IGameContextModel
    {
        private class ProductListModel : GameContextModel<StoreProductListMessage, ProductListModel>
        {
            public StoreProductMessage[] Products
            {
                get
                {
                    // Missing data gives an empty array, so callers can enumerate without null
                    // checks.
                    if (Data == null || Data.products == null)
                        return new StoreProductMessage[0];
                    
                    return Data.products;
                }
            }

            public bool HasProductsOnSale { get; private set; }
            
            /// <summary>
            /// InitGameContextModel replaces this no-op with ReloadStoreProducts.
            /// </summary>
            public Action ListUpdated = () => { };

            void Awake()
            {
                Belsavel.Core.GameContext.GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
            }

            protected override void OnDestroy()
            {
                Belsavel.Core.GameContext.GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
                base.OnDestroy();
            }

            private void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys)
            {
                // Context updates that do not touch this model's key change nothing and trigger no
                // reload.
                if(updatedKeys.ContainsKey(propertyName) == false)
                {
                    return;
                }
                
                // The flag is reset before the scan, so a new list with no discounts clears a flag
                // left over from an earlier list.
                HasProductsOnSale = false;
                foreach(var product in Products)
                {
                    if(product.IsDiscounted == true)
                    {
                        HasProductsOnSale = true;
                    }
                }
                ListUpdated();
            }
        }
        
        [SerializeField] private StoreProduct[] _storeProducts;
	    /// <summary>
	    /// True while a store query is in flight, so later callers are queued and no second query
	    /// starts.
	    /// </summary>
	    [SerializeField] private bool _pendingRequest;
        
        private ProductListModel _productList;

        /// <summary>
        /// Callers are chained onto these delegates while a query runs. They are reset to no-ops
        /// after each answer, so each queued caller hears once.
        /// </summary>
        private Action<StoreProduct[]> ProductListRequestSuccess = (StoreProduct[] productList) => { };
        private Action ProductListRequestError = () => { };

        public bool HasProductsOnSale
        {
            get
            {
                return _productList.HasProductsOnSale;
            }
        }

        public void InitGameContextModel(GameContextController gcController)
        {
            _productList = gameObject.AddComponent<ProductListModel>();
            // This key is matched against each context update in HandleOnGameContextUpdated.
            _productList.propertyName = "StoreProductList";
            _productList.optional = true;
            _productList.ListUpdated = ReloadStoreProducts;
            _productList.cacheType = CacheDataType.System;
            _productList.InitGameContextModel(gcController);
        }

        private void ReloadStoreProducts()
        {
            var storeProducts = _productList.Products;
            // An empty server list clears the cache without querying Google Play, and answers the
            // queued callers with the empty list, so none of them waits for a reply that never
            // comes.
            if(storeProducts.IsEmpty())
            {
                _storeProducts = new StoreProduct[0];
                ProductListRequestSuccess(_storeProducts);
                ProductListRequestSuccess = (StoreProduct[] productList) => { };
                ProductListRequestError = () => { };
                return;
            }
            // Set before the query, so RequestStoreProductList queues any caller who arrives
            // before the reply.
            _pendingRequest = true;

            var productIds = storeProducts.Select(product => product.productId).ToArray();
            IAPAdapter.RequestProductData(productIds, RequestProductDataComplete);
        }

        private void RequestProductDataComplete(List<IAPProduct> iapProducts)
        {
            // A null or empty store reply counts as failure. _storeProducts keeps its old value,
            // so an empty cache makes the next request query again.
            if (iapProducts == null || iapProducts.IsEmpty())
            {
                ProductListRequestError();
            }
            else
            {
                // The store reply is merged against the current server list, not the list present
                // when the query started.
                _storeProducts = MergeStoreProductsWithIAPProducts(_productList.Products, iapProducts);
                ProductListRequestSuccess(_storeProducts);
            }
            _pendingRequest = false;
            ProductListRequestSuccess = (StoreProduct[] productList) => { };
            ProductListRequestError = () => { };
        }

        private StoreProduct[] MergeStoreProductsWithIAPProducts(StoreProductMessage[] storeProducts, List<IAPProduct> iapProducts)
        {
            // ToDictionary throws if two server products share a productId. Store products with no
            // server entry are dropped, and server products that the store did not return are left
            // out.
            var serverProductsById = storeProducts.ToDictionary(p => p.productId);
            var mergedProducts = new HashSet<StoreProduct>();
            foreach (var iapProduct in iapProducts)
            {
                if (serverProductsById.ContainsKey(iapProduct.productId))
                {
                    mergedProducts.Add(new StoreProduct(serverProductsById[iapProduct.productId], iapProduct));
                }
            }

            return mergedProducts.ToArray();
        }

        public void RequestStoreProductList(Action<StoreProduct[]> successCallback, Action errorCallback)
        {
            // Example: the first caller with an empty cache is queued and starts a reload, a
            // second caller during the query is only queued, and after success later callers get
            // the cache directly.
            if (_pendingRequest)
            {
                ProductListRequestSuccess += successCallback;
                ProductListRequestError += errorCallback;
            }

            else if(_storeProducts.IsEmpty())
            {
                ProductListRequestSuccess += successCallback;
                ProductListRequestError += errorCallback;
                // If the server list is empty, ReloadStoreProducts answers the queued callers at
                // once with an empty array, before this method returns.
                ReloadStoreProducts();
            }

            else
            {
                successCallback(_storeProducts);
            }
        }
    }
}

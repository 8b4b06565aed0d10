/*
 * Holds the server-side product messages and StoreProduct, which joins one of them with Google
 * Play data and runs its purchase. Purchase stores the caller's callbacks and starts the purchase
 * through IAPAdapter. On store success, the purchase is sent to the server for verification, and
 * the caller's success runs only when the server answers with success. Store errors and
 * cancellations pass straight to the caller. A server error passes on the server's message, or a
 * fixed fallback when there is none.
 */
using System;
using UnityEngine;

using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.AppConstants;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;

namespace Belsavel.Shop
{
    [ProtoBuf.ProtoContract()]
    [Serializable]
    public class StoreProductListMessage : ProtobufMessage
    {
        /// <summary>
        /// OverwriteList makes deserializing into an existing message replace the array instead of
        /// appending to it.
        /// </summary>
        [ProtoBuf.ProtoMember(1, OverwriteList = true)]
        public StoreProductMessage[] products;
    }
    

    [ProtoBuf.ProtoContract()]
    [Serializable]
    public class StoreProductMessage : ProtobufMessage
    {
        [ProtoBuf.ProtoMember(1)]
        public string productId;

        [ProtoBuf.ProtoMember(2)]
        public int productType;

        [ProtoBuf.ProtoMember(3)]
        public int amount;

        [ProtoBuf.ProtoMember(4)]
        public int priceTier;

        [ProtoBuf.ProtoMember(5)]
        public int costPriceTier;

        [ProtoBuf.ProtoMember(6)]
        public int discount;

        [ProtoBuf.ProtoMember(7)]
        public int flags;

        [ProtoBuf.ProtoMember(8)]
        public string displayName;

        /// <summary>
        /// Only a positive discount counts, so 0 or a negative value is not on sale.
        /// </summary>
        public bool IsDiscounted
        {
            get { return discount > 0; }
        }
    }
    
    [Serializable]
    public class StoreProduct : IAPIRequestObserver
    {
        public string ProductId { get; private set; }
        public string Title { get; private set; }
        public string Price { get; private set; }
        public string Description { get; private set; }
        public string CurrencyCode { get; private set; }
        public int Amount { get; private set; }
        public int Discount { get; private set; }

        private int _productType;

        private Action _successCallback = () => { };
        private Action<string> _errorCallback = (msg) => { };
        private Action _cancelCallback = () => { };

        public StoreProduct(StoreProductMessage storeProductMessage, IAPProduct iapProduct)
        {
            // The id, price, description and currency code come from the store, while the title
            // comes from the server's display name. Price stays the store's string.
            ProductId = iapProduct.productId;
            Title = storeProductMessage.displayName;
            Price = iapProduct.price;
            Description = iapProduct.description;
            CurrencyCode = iapProduct.currencyCode;

            LoadProductMessage(storeProductMessage);
        }

        private void LoadProductMessage(StoreProductMessage storeProductMessage)
        {
            // Amount, discount and product type always come from the server message.
            Amount = storeProductMessage.amount;
            Discount = storeProductMessage.discount;
            _productType = storeProductMessage.productType;
        }

        #region IsProductX properties
        /// <summary>
        /// The stored int is compared with the StoreProductType value cast to int.
        /// </summary>
        public bool IsBundle { get { return _productType == (int)StoreProductType.Bundle; } }
        public bool IsFavorPackage { get { return _productType == (int)StoreProductType.FavorPackage; } }
        public bool IsCoinPackage { get { return _productType == (int)StoreProductType.CoinPackage; } }
        public bool IsEnergyPackage { get { return _productType == (int)StoreProductType.EnergyPackage; } }
        public bool IsFoodPackage { get { return _productType == (int)StoreProductType.FoodPackage; } }
        /// <summary>
        /// Bundles are not counted as packages.
        /// </summary>
        public bool IsPackage { get { return IsCoinPackage || IsEnergyPackage || IsFavorPackage || IsFoodPackage; } }
        #endregion

        public virtual void Purchase(Action successCallback, Action<string> errorCallback, Action cancelCallback)
        {
            // A new Purchase replaces the callbacks of any earlier one on this product.
            _successCallback = successCallback;
            _errorCallback = errorCallback;
            _cancelCallback = cancelCallback;

            IAPAdapter.PurchaseStoreProduct(ProductId, HandleTransactionSuccess, HandleTransactionError, HandleTransactionCancelled);
        }

        private void HandleTransactionSuccess(GooglePurchase googlePurchase)
        {
            var msg = new GooglePlayTransactionMessage(googlePurchase);
            // This object is passed as the observer, so the server's answer comes back through
            // OnAPIRequestSuccess or OnAPIRequestError.
            StormAPI.Instance.PerformRequest(msg, this);
        }
        private void HandleTransactionError(string errorMsg, int errorCode)
        {
            // The store's error code is dropped; the caller receives only the message.
            _errorCallback(errorMsg);
        }
        private void HandleTransactionCancelled()
        {
            _cancelCallback();
        }
        
        public void OnAPIRequestSuccess(IAPIRequest request, ResponseMessage response)
        {
             _successCallback();
        }

        public void OnAPIRequestError(IAPIRequest request, ResponseMessage response)
        {
            // A null server message is replaced with a fixed text, so the caller always receives a
            // message to show.
            var msg = (response.ErrorMessage.message != null) ? response.ErrorMessage.message : "We could not verify this transaction. Please contact customer support.";
            _errorCallback(msg);
        }
    }
}

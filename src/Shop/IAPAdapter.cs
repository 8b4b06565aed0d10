/*
 * Static bridge to the Google Play billing plugin. The static constructor runs once, on first use.
 * It strips the PEM header, footer and all whitespace from the public key, initializes billing
 * with it and subscribes to the plugin's events. PurchaseStoreProduct stores the caller's three
 * callbacks in static fields and replaces any earlier ones, so only the latest purchase's handlers
 * get events. Success is reported when the purchase is consumed, not when it is bought. A failure
 * that carries the user-cancel code goes to the cancel callback.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;

using Belsavel.Core;
using Belsavel.Core.AppConstants;
using Belsavel.Shop.Internal;

namespace Belsavel.Shop
{
    public static class IAPAdapter
    {
        public delegate void TransactionCompleteCallback(GooglePurchase googlePurchase);

        /// <summary>
        /// The plugin reports this error code when the user cancels. The two positive codes are
        /// this class's own, and only kPurchaseConsumeError is used here.
        /// </summary>
        public const int kUserCancelledPurchase = -1005;
        public const int kPurchaseTransactionError = 1001;
        public const int kPurchaseConsumeError = 1002;

        /// <summary>
        /// No-op defaults let events that arrive before any purchase call something harmless.
        /// </summary>
        private static TransactionCompleteCallback _purchaseSuccessCallback = (GooglePurchase googlePurchase) => { };
        private static Action<string, int> _purchaseErrorCallback = (string arg1, int arg2) => { };
        private static Action _cancelCallback = () => { };

        static IAPAdapter()
        {
            GoogleIAB.enableLogging(true);

            var pubKey = SharedConstants.Instance.AndroidPublicKey;
            // Any number of dashes around the BEGIN and END markers are matched. After the markers
            // are gone, the third pattern removes line breaks and every other whitespace, leaving
            // one unbroken key string.
            pubKey = Regex.Replace(pubKey, "(-+BEGIN PUBLIC KEY-+)", string.Empty);
            pubKey = Regex.Replace(pubKey, "(-+END PUBLIC KEY-+)", string.Empty);
            pubKey = Regex.Replace(pubKey, "\\r\\n?|\\n|\\s", string.Empty);
            GoogleIAB.init(pubKey);

            GoogleIABManager.consumePurchaseSucceededEvent += HandleConsumePurchaseSuccededEvent;
            GoogleIABManager.purchaseFailedEvent += HandlePurchaseFailedEvent;
            GoogleIABManager.consumePurchaseFailedEvent += HandleConsumePurchaseFailedEvent;
        }

        private static void HandleConsumePurchaseSuccededEvent(GooglePurchase storePurchase)
        {
            _purchaseSuccessCallback(storePurchase);
        }

        private static void HandlePurchaseFailedEvent(string error, int errorCode)
        {
            // A cancel goes only to the cancel callback and never to the error callback.
            if(errorCode == kUserCancelledPurchase)
            {
                _cancelCallback();
                return;
            }
            _purchaseErrorCallback(error, errorCode);
        }

        private static void HandleConsumePurchaseFailedEvent(string error)
        {
            // The consume-failure event carries no code, so kPurchaseConsumeError is supplied,
            // letting the error callback receive a code for every failure.
            _purchaseErrorCallback(error, kPurchaseConsumeError);
        }

        public static void RequestProductData(String[] productIdentifiers, Action<List<IAPProduct>> completionHandler)
        {
            // The same identifier array is passed as both of the plugin's id arguments.
            IAP.requestProductData(productIdentifiers, productIdentifiers, completionHandler);
        }

        public static void PurchaseStoreProduct(string productId, TransactionCompleteCallback successCallback,
            Action<string, int> errorCallback, Action cancelCallback)
        {
            _purchaseSuccessCallback = successCallback;
            _purchaseErrorCallback = errorCallback;
            _cancelCallback = cancelCallback;

            // No completion handler is given; the outcome arrives through the events subscribed in
            // the static constructor.
            IAP.purchaseConsumableProduct(productId, (Action<bool, string>)null);
        }
    }
}

// Google Play billing plug-in stand-in: IAP, the plug-in's facade over the store (product data and consumable purchases).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Belsavel.Shop.Internal
{
	/// <summary>
	/// The store: product data from the stand-in's catalogue (BillingCatalogue.txt, built into the
	/// stand-in) for the ids asked, and purchases that answer unpaid (the user cancels, response -1005)
	/// unless <see cref="BillingStandIn.PayNextPurchase"/> is set. A paid purchase is consumed at once and
	/// answers consumePurchaseSucceededEvent with its order data, unsigned: the stand-in holds no store key.
	/// Answers come through <see cref="GoogleIABManager"/> on a later frame.
	/// </summary>
	public static class IAP
	{
		/// <summary>Game time the store takes to answer a product query.</summary>
		const float kQuerySeconds = 0.05f;

		/// <summary>Game time the user takes in the store's purchase dialog.</summary>
		const float kPurchaseSeconds = 1f;

		const int kUserCancelled = -1005;
		const int kItemUnavailable = 4;

		static readonly List<IAPProduct> _catalogue = new List<IAPProduct>();
		static int _orders;

		static IAP()
		{
			using (Stream stream = typeof(IAP).Assembly.GetManifestResourceStream("BillingCatalogue.txt"))
			using (var reader = new StreamReader(stream))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					line = line.Trim();
					if (line.Length == 0 || line.StartsWith("#")) continue;
					string[] fields = line.Split('|').Select(s => s.Trim()).ToArray();
					_catalogue.Add(new IAPProduct { productId = fields[0], price = fields[1], currencyCode = fields[2], description = fields[3] });
				}
			}
		}

		/// <summary>Answers the catalogue's products among the Android ids asked (an empty list if none).</summary>
		public static void requestProductData(string[] iosProductIdentifiers, string[] androidProductIdentifiers, Action<List<IAPProduct>> completionHandler)
		{
			List<IAPProduct> products = _catalogue.Where(p => androidProductIdentifiers.Contains(p.productId)).ToList();
			GoogleIAB.Log("product data: " + products.Count + " of " + androidProductIdentifiers.Length + " asked");
			GoogleIABManager.Later(kQuerySeconds, () => completionHandler(products));
		}

		public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			bool paid = BillingStandIn.PayNextPurchase;
			BillingStandIn.PayNextPurchase = false;
			GoogleIABManager.Later(kPurchaseSeconds, () => {
				if (!paid)
				{
					Fail("User cancelled the purchase of " + productId, kUserCancelled, completionHandler);
				}
				else if (!_catalogue.Any(p => p.productId == productId))
				{
					Fail("Item unavailable: " + productId, kItemUnavailable, completionHandler);
				}
				else
				{
					_orders++;
					string json = "{\"orderId\":\"GPA.STANDIN-" + _orders + "\",\"productId\":\"" + productId
						+ "\",\"purchaseState\":0,\"purchaseToken\":\"standin-token-" + _orders + "\"}";
					GoogleIAB.Log("purchased and consumed " + productId);
					GoogleIABManager.ConsumePurchaseSucceeded(new GooglePurchase(productId, json, ""));
					if (completionHandler != null) completionHandler(true, productId);
				}
			});
		}

		static void Fail(string error, int response, Action<bool, string> completionHandler)
		{
			GoogleIAB.Log(error);
			GoogleIABManager.PurchaseFailed(error, response);
			if (completionHandler != null) completionHandler(false, error);
		}
	}
}

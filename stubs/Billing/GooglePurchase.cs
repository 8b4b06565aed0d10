// Google Play billing plug-in stand-in: GooglePurchase, a purchase the store completed.
/// <summary>
/// A completed purchase: the product, the store's order data (JSON) and the store's signature of it.
/// </summary>
public class GooglePurchase
{
	internal GooglePurchase(string productId, string originalJson, string signature)
	{
		this.productId = productId;
		this.originalJson = originalJson;
		this.signature = signature;
	}

	public string productId { get; private set; }
	public string originalJson { get; private set; }
	public string signature { get; private set; }
}

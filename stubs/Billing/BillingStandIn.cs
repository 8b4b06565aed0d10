// Google Play billing plug-in stand-in: the test hook of the stand-in's store (whether the next purchase is paid).
/// <summary>
/// The stand-in's store answers every purchase unpaid (the user cancels) unless a test sets
/// <see cref="PayNextPurchase"/> first.
/// </summary>
public static class BillingStandIn
{
	/// <summary>
	/// Set by a test: the next purchase attempt is paid (if the product is in the catalogue). It falls
	/// back to false as that attempt starts.
	/// </summary>
	public static bool PayNextPurchase { get; set; }
}

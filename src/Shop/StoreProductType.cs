/*
 * Explicit values group products: 2 for bundles, 10 to 13 for packages, 20 for items.
 */
namespace Belsavel.Shop
{
	public enum StoreProductType
	{
		Bundle = 2,
		
		FavorPackage   = 10,
        CoinPackage    = 11,
        EnergyPackage  = 12,
        FoodPackage    = 13,
        
        Item         = 20,
	}
}

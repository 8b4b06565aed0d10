/*
 * Shop item with a hard-coded name, a zero price and a reward of 777. The constructor ignores its
 * product id.
 */
using UnityEngine;

namespace Belsavel.Shop
{
    public partial class QAFavorPackage : ICurrencyShopItem
    {
        public QAFavorPackage(string productId)
        {

        }

        public string Name { get { return "Haxxor Gems"; } }
        public int Price { get { return 0; } }
        public string PriceString { get { return "Your Kidney"; } }
        public int RewardAmount { get { return 777; } }
        public int ItemId { get { return 0; } }
    }
}

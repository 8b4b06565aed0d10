/*
 * Computes the coin reward for an app coin package. The reward is the package price times the
 * highest schedule value whose level key the current user has reached, times the package message's
 * multiplier, truncated to an int.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.Shop;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppCoinPackage : CoinPackage
    {   
        public AppCoinPackage(ICoinPackageMessage coinPackageMessage) : base(coinPackageMessage)
        {
        }

	    public override int RewardAmount
	   	{
		    get
		    {
                // Example: Price 3, basis 20 and Multiplier 1.5 give 90.0, which the cast turns
                // into 90. Fractions are cut toward zero, not rounded.
                return (int) (Price * GetCoinRedemptionBasis() * AppMessage.Multiplier );
		    }
	   	}

        int GetCoinRedemptionBasis() 
        {
            int amount = 0;   
            Dictionary<int,int> schedule = Singleton<CoinRedemptionSchedule>.Instance.Schedule;
            foreach( KeyValuePair<int,int> pair in schedule)
            {
                // Keys act as minimum levels, and taking the max over every reached entry makes
                // the result independent of dictionary order. Example: a schedule of {1:10, 5:20}
                // at level 6 gives 20, and at level 0 gives 0.
                if (Singleton<UserInfo>.Instance.Level >= pair.Key)
                {
                    amount = Mathf.Max(amount, pair.Value);
                }
            }
            return amount;
        }

        AppCoinPackageMessage AppMessage
        {
            get { return (AppCoinPackageMessage)_coinPackageMessage; }
        }
    }
}

/*
 * Game context model holding an int-to-int dictionary message. Schedule exposes that dictionary,
 * which AppCoinPackage reads as minimum-level to coin-basis entries.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	public class CoinRedemptionSchedule : GameContextModel<IntToIntDictionaryMessage, CoinRedemptionSchedule>
    {
        public Dictionary<int,int> Schedule
	   	{
		    get { return Data.data; }
	   	}
    }
}

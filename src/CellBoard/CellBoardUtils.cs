using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Sums shared by the board's timed things (buildings, crafts).
	/// </summary>
	public static class CellBoardUtils
	{
		/// <summary>
		/// The part of a speed-up cost still owed: the full cost prorated by the time remaining
		/// over the total time, rounded up and never below minimumCost while time remains. 60 s
		/// left of 240 s at cost 10 gives 3; nothing is owed once no time remains, and the full
		/// cost when the total time is not positive.
		/// </summary>
		public static int ProratedFertilizeCost(int maturity, int cost, int timeRemaining, int minimumCost)
		{
			if (timeRemaining <= 0)
			{
				return 0;
			}
			if (maturity <= 0 || timeRemaining >= maturity)
			{
				return Mathf.Max(cost, minimumCost);
			}
			int prorated = Mathf.CeilToInt((float)cost * timeRemaining / maturity);
			return Mathf.Max(prorated, minimumCost);
		}
	}
}

using System;

namespace Belsavel.Energy
{
	/// <summary>
	/// Holds the player's energy for the session. The game's data has no energy record and no
	/// recovery schedule, so energy changes only through AddToEnergy (energy rewards) and never
	/// refills by itself: both waiting times are 0. It starts full.
	/// </summary>
	public class EnergyManager : Singleton<EnergyManager>, IEnergyManager
	{
		#region Members
		public int maxEnergy = 100;

		private int _energy;
		#endregion

		#region Methods
		private void Awake()
		{
			_energy = maxEnergy;
		}

		public int Energy()
		{
			return _energy;
		}

		public int MaxEnergy()
		{
			return maxEnergy;
		}

		/// <summary>
		/// Never below 0; above the maximum only when allowOverMax (rewards may overfill), and a
		/// gain never takes away what is already over it.
		/// </summary>
		public int AddToEnergy(int change, bool allowOverMax)
		{
			int energy = _energy + change;
			if (!allowOverMax && change > 0)
			{
				energy = Math.Min(energy, Math.Max(maxEnergy, _energy));
			}
			_energy = Math.Max(0, energy);
			return _energy;
		}

		public int TimeUntilNextEnergy()
		{
			return 0;
		}

		public int TimeUntilFullEnergy()
		{
			return 0;
		}
		#endregion
	}
}

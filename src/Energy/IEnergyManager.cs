namespace Belsavel.Energy
{
	/// <summary>
	/// Reads and changes energy and reports the time until the next and full refill.
	/// </summary>
	public interface IEnergyManager
	{
		int Energy();
		int MaxEnergy();
		
		// Returns the new amount of energy
		int AddToEnergy( int change, bool allowOverMax );
		
		int TimeUntilNextEnergy();
		int TimeUntilFullEnergy();
	}
}

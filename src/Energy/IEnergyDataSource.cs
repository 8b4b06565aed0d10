/*
 * Supplies two ints: an energy recovery time and an energy increment.
 */
namespace Belsavel.Energy
{
	public interface IEnergyDataSource
	{
		int EnergyRecoveryTime();
		int EnergyIncrement();
	}
}

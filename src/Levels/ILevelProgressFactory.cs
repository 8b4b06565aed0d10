/*
 * Creates ILevelProgressMessage instances; IPuzzleLevelProgressDictionary holds one as
 * LevelProgressFactory.
 */
namespace Belsavel.Levels
{
	public interface ILevelProgressFactory
	{
		ILevelProgressMessage MakeLevelProgress();
	}
}

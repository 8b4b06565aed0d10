/*
 * Lists level ids; FurthestLevels and IsUnlocked both take a progress dictionary, so unlock state
 * depends on both sides.
 */
using System.Collections.Generic;
using Belsavel.Levels;

namespace Belsavel.Puzzle
{
	public interface IPuzzleLevelDataDictionary
	{
		List<int> AllLevelIds();
		List<int> FurthestLevels(IPuzzleLevelProgressDictionary levelProgress);
		bool IsUnlocked(int levelId, IPuzzleLevelProgressDictionary levelProgress);
		
	}
}

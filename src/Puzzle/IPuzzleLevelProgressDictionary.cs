/*
 * Per-level progress keyed by int level id, with a settable LevelProgressFactory; UnlockLevels
 * takes the level data dictionary, which in turn queries progress.
 */
using Belsavel.Levels;

namespace Belsavel.Puzzle
{
	public interface  IPuzzleLevelProgressDictionary
	{
		ILevelProgressFactory LevelProgressFactory{get;set;}
		ILevelProgressMessage LevelProgressForLevel( int levelId );
		
		bool HasProgress( int levelId );
		void UpdateLevelProgressForLevel( int levelId, int score, int stars ) ;
		void UnlockLevels(  IPuzzleLevelDataDictionary levelDatas );
	}
}

using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Levels;

namespace Belsavel.Puzzle{

	public class PuzzleLevelDataDictionary : GameContextModel<ILevelDataDictionaryMessage, PuzzleLevelDataDictionary>, IPuzzleLevelDataDictionary{

        Dictionary<int, object> _LevelDataDictionary {
            // Values are boxed as object; entries that are not ILevelDataMessage get skipped or
            // become null.
            get{ return Data.LevelDataDictionary.data; }
        }

		/// <summary>
		/// Returns all level ids.
		/// </summary>
		public List<int> AllLevelIds(){
            var keys = new List<int>(_LevelDataDictionary.Keys);
		    keys.Sort();
			return keys;
		}

        /// <summary>
        /// The highest level id.
        /// </summary>
        public int HighestLevelId() {
            var levelIdList = AllLevelIds();
            // Throws when there are no levels.
            return levelIdList[levelIdList.Count - 1];
        }

        /// <summary>
        /// Returns list of current "Furthest" levels available.
        /// </summary>
        public List<int> FurthestLevels(IPuzzleLevelProgressDictionary levelProgress){
		    List<int> retVal = new List<int>();

            foreach (var pair in _LevelDataDictionary) {
		        ILevelDataMessage levelData = pair.Value as ILevelDataMessage;

		        // Levels with no child list are never reported as furthest.
		        if (levelData == null || levelData.LevelData == null || levelData.LevelData.childIds == null){
		            continue;
		        }

		        // Only levels the player has progress on can count as furthest.
		        if (levelProgress.LevelProgressForLevel(pair.Key) == null){
		            continue;
		        }

		        bool hasUnlocked = false;
		        
		        // A level counts as furthest when none of its children has any progress.
		        foreach (var childLevelId in levelData.LevelData.childIds){
		            if (levelProgress.LevelProgressForLevel(childLevelId) == null){
		                continue;
		            }

		            hasUnlocked = true;
		            break;
		        }
		            
		        if (!hasUnlocked){
		            retVal.Add(pair.Key);
		        }
		    }
            return retVal;
        }
        /// <summary>
        /// Returns whether a level is "unlocked".
        /// Defaults to if the player already has a level complete.
        /// During level complete progress is saved before the new level unlocked.
        /// Otherwise the level is unlocked if its parents have progress.
        /// </summary>
        /// <param name="levelId">Level identifier.</param>
        public bool IsUnlocked(int levelId, IPuzzleLevelProgressDictionary levelProgress){
			if (levelProgress.HasProgress(levelId)) {
				return true;
			}

            object oRetVal;
            _LevelDataDictionary.TryGetValue(levelId, out oRetVal);
			
            if (oRetVal == null) {
				return false;
			}

			// If the value is not an ILevelDataMessage this gives null and the next line throws.
			ILevelDataMessage levelData = oRetVal as ILevelDataMessage;

			if (levelData.LevelData.parentIds == null) {
				return false;
			}
			
			foreach (var parentId in levelData.LevelData.parentIds) {
				// A level listed as its own parent counts as unlocked right away.
				if (parentId == levelId) {
					return true;
				}
				// Every parent must have progress; one missing parent locks the level.
				if (!levelProgress.HasProgress(parentId)) {
					return false;
				}
			}
			
			return true;
        }

		/// <summary>
		/// Returns the specified level data message based on levelId.
		/// </summary>
		/// <param name="levelId">Level identifier.</param>
		/// <value>An ILevelDataMessage.</value>
        public ILevelDataMessage this[int levelId] {
            get { 
                object oRetVal;
				_LevelDataDictionary.TryGetValue(levelId, out oRetVal);
				return (ILevelDataMessage) oRetVal;
            }
            set {
                // Update is an extension helper; its exact semantics are defined elsewhere.
                _LevelDataDictionary.Update(levelId, value);
            }
        }
		
		public bool ContainsKey(int levelId){
			return _LevelDataDictionary.ContainsKey(levelId);
		}
	}
}

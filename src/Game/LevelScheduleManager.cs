/*
 * Maps total experience to a player level using a table of cumulative thresholds read from the
 * level schedule message. Schedule[n-1] is the experience at which level n ends, so the table
 * length is the highest level. GetLevelForExperience finds the level for a total, and
 * GetExperiencePercentage gives progress through the current level's band.
 */
using System;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class LevelScheduleManager : GameContextModel<LevelScheduleMessage, LevelScheduleManager>
    {   
        public int[] Schedule
        {            
            get
            { 
                return Data.MaxExp;
            }
        }
        
        public int MaxLevel
        {
            get
            {
                return Schedule.Length;
            }
        }
        
        /// <summary>
        /// Gets the experience percentage.
        /// </summary>
        /// <returns>percentage of experience in the current view.</returns>
        /// <param name="level">Level.</param>
        /// <param name="experience">Experience.</param>
        public float GetExperiencePercentage(int level, int experience)
        {
            // At or above the last scheduled level the bar is reported as full.
            if (level >= MaxLevel)
            {
                return 1.0f;
            }
            
            // Level 1 starts at zero and level n starts where level n-1 ends; with Schedule {10,
            // 30, 60}, level 2 spans 10 to 30, so 20 XP gives (20 - 10) / 20 = 0.5.
            float start = level <= 1 ? 0 : Schedule[level-2];
            float end = Schedule[level-1];
            float currentXpScheduled = end - start;
            
            // zero protection
            if (currentXpScheduled == 0) return 1.0f;
            return (experience - start) / currentXpScheduled;
        }
        
        /// <summary>
        /// Gets the level for experience.
        /// </summary>
        /// <returns>The level for experience.</returns>
        /// <param name="experience">Experience.</param>
        public int GetLevelForExperience(int experience)
        {
            int level = 0;
            
            // Stops at the first threshold above the experience; if none is above it, level
            // reaches MaxLevel and Min clamps the result.
            for (; level < MaxLevel; level++)
            {
                if (Schedule[level] > experience)
                {
                    break;
                }
            }
            
            // With {10, 30, 60}: 5 XP gives 1, exactly 10 XP gives 2, 100 XP gives 3; an empty
            // schedule gives 0.
            return Math.Min(level + 1, MaxLevel);
        }
    }
}

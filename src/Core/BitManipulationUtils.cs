using System;
using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Utility class used to perform low level operation on integers used as bit mask
	/// </summary>
	public static class BitManipulationUtils
	{	
		/// <summary>
		/// Set a bit at a given position as 0 in an integer mask
		/// </summary>
		public static int ClearBit(int mask, int index)
		{
			// C# keeps only the low 5 bits of a shift count, so index 32 acts on bit 0 and index
			// 33 on bit 1.
			return mask & ~(1 << index);
		}
		
		/// <summary>
		/// Set a bit at a given position as 1 in an integer mask
		/// </summary>
		public static int SetBit(int mask, int index)
		{
			return mask | (1 << index);
		}
		
		/// <summary>
		/// Set a bit as a given value at a given position in an integer mask
		/// </summary>
		public static int SetBitValue(int mask, int index, bool value)
		{
			// True becomes 1 and false becomes 0. The bit is cleared first so that writing false
			// also takes effect.
			int intValue = Convert.ToInt32(value);
			int cleared = BitManipulationUtils.ClearBit(mask, index);
			return cleared | (intValue << index);
		}
		
		/// <summary>
		/// Set the value of an integer flag (0 or 1) as a boolean in an integer mask
		/// </summary>
		public static int SetBitValueForFlag(int mask, int flag, bool value)
		{
			// Every bit in flag is set or cleared together. For example, mask 0b1010 with flag
			// 0b0010 and false gives 0b1000.
			return (mask & ~flag) | (value == false ? 0 : flag);
		}
		
		/// <summary>
		/// Returns the value in a bit at a given position as a boolean
		/// </summary>
		public static bool GetBitValue(int mask, int index)
		{
			return (mask & (1 << index)) == 0 ? false : true;
		}
		
		/// <summary>
		/// Returns the value in an integer flag (0 or 1) as a boolean
		/// </summary>
		public static bool GetBitValueForFlag(int mask, int flag)
		{
			return (mask & flag) > 0;
		}
	}
}

using System;
using System.Collections.Generic;

namespace Belsavel.Core
{
	/// <summary>
	/// Safe ends, emptiness, a random pick and checked adding for lists and arrays.
	/// </summary>
	public static class ListExtensions
	{
		/// <summary>
		/// The first element, or default(T) (null for objects) when the list is empty.
		/// </summary>
		public static T GetFirst<T>(this IList<T> list)
		{
			return list.Count > 0 ? list[0] : default(T);
		}

		/// <summary>
		/// The last element, or default(T) (null for objects) when the list is empty.
		/// </summary>
		public static T GetLast<T>(this IList<T> list)
		{
			return list.Count > 0 ? list[list.Count - 1] : default(T);
		}

		public static bool IsEmpty<T>(this IList<T> list)
		{
			return list.Count == 0;
		}

		/// <summary>
		/// An element picked with UnityEngine.Random, so picks follow the engine's seed. The array
		/// must not be empty.
		/// </summary>
		public static T Random<T>(this T[] array)
		{
			return array[UnityEngine.Random.Range(0, array.Length)];
		}

		/// <summary>
		/// Adds every item of a range that must be there: a null range is a fault and throws
		/// ArgumentNullException, while an empty one adds nothing.
		/// </summary>
		public static void AddRequiredRange<T>(this List<T> list, IEnumerable<T> range)
		{
			if (range == null)
			{
				throw new ArgumentNullException("range");
			}
			list.AddRange(range);
		}
	}
}

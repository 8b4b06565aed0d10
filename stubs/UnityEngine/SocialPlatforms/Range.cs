// Unity engine stand-in: UnityEngine.SocialPlatforms.Range.
namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// A run of integers: the first one and how many.
	/// </summary>
	public struct Range
	{
		public int from;
		public int count;

		public Range(int fromValue, int valueCount)
		{
			from = fromValue;
			count = valueCount;
		}
	}
}

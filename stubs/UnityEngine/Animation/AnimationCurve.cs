// Unity engine stand-in: AnimationCurve, a value that changes along a time line.
using System;

namespace UnityEngine
{
	/// <summary>A curve from one value at a start time to another at an end time, easing in and out (flat at both ends, held beyond them).</summary>
	[Serializable]
	public class AnimationCurve
	{
		float _timeStart;
		float _valueStart;
		float _timeEnd;
		float _valueEnd;

		AnimationCurve() { }

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve { _timeStart = timeStart, _valueStart = valueStart, _timeEnd = timeEnd, _valueEnd = valueEnd };
		}

		public float Evaluate(float time)
		{
			float u = _timeEnd > _timeStart ? Mathf.Clamp((time - _timeStart) / (_timeEnd - _timeStart), 0f, 1f) : 1f;
			return _valueStart + (_valueEnd - _valueStart) * u * u * (3f - 2f * u);
		}
	}
}

using UnityEngine;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Makes the object it is added to swell and shrink a little, over and over, to show it is the
	/// one in use; removing the component puts the object back to its own size.
	/// </summary>
	public class CellPulseEffect : MonoBehaviour
	{
		const float kAmplitude = 0.08f;
		const float kPulsesPerSecond = 1.5f;

		Vector3 _originalScale;
		float _startTime;

		void OnEnable()
		{
			_originalScale = transform.localScale;
			_startTime = Time.time;
		}

		void Update()
		{
			float phase = (Time.time - _startTime) * kPulsesPerSecond * 2f * Mathf.PI;
			transform.localScale = _originalScale * (1f + kAmplitude * Mathf.Sin(phase));
		}

		void OnDisable()
		{
			transform.localScale = _originalScale;
		}
	}
}

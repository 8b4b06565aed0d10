using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
	/// <summary>
	/// The uGUI form of TextSimpleWaveTMP: a mesh effect that makes the characters of the text rise
	/// and fall along curveForText, moving at Speed.
	/// </summary>
	public class TextSimpleWaveUGUI : BaseMeshEffect
	{
		public AnimationCurve curveForText;
		public float Speed = 1f;
	}
}

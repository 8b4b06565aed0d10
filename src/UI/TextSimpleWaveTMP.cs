using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Makes the characters of a TextMesh Pro text rise and fall in a wave: each character's height
	/// follows curveForText, moving along it at Speed. FontController carries the settings over to
	/// a TextSimpleWaveUGUI when it downgrades the text.
	/// </summary>
	public class TextSimpleWaveTMP : MonoBehaviour
	{
		public AnimationCurve curveForText;
		public float Speed = 1f;
	}
}

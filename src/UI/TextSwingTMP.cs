using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Makes the characters of a TextMesh Pro text swing to and fro, each by an angle of up to
	/// AngleRange at a speed of up to SpeedRange. FontController carries the settings over to a
	/// TextSwingUGUI (with the angle in that effect's larger unit) when it downgrades the text.
	/// </summary>
	public class TextSwingTMP : MonoBehaviour
	{
		public float AngleRange = 1f;
		public float SpeedRange = 1f;
	}
}

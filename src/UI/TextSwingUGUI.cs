using UnityEngine.UI;

namespace Belsavel.UI
{
	/// <summary>
	/// The uGUI form of TextSwingTMP: a mesh effect that swings the characters of the text, each by
	/// up to AngleRange degrees at a speed of up to SpeedRange.
	/// </summary>
	public class TextSwingUGUI : BaseMeshEffect
	{
		public float AngleRange = 12f;
		public float SpeedRange = 1f;
	}
}

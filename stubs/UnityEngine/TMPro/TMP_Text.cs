// Unity engine stand-in: TMP_Text (TextMesh Pro).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	/// <summary>
	/// The base of the TextMesh Pro texts: it holds the text and the settings that would shape it.
	/// </summary>
	public abstract class TMP_Text : MaskableGraphic
	{
		public string text { get; set; } = string.Empty;

		public float fontSize { get; set; } = 36f;

		public FontStyles fontStyle { get; set; }

		public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;

		public bool richText { get; set; } = true;

		public bool enableWordWrapping { get; set; } = true;

		public TextOverflowModes OverflowMode { get; set; }

		public float outlineWidth { get; set; }

		public Color outlineColor { get; set; } = Color.black;

		public bool enableVertexGradient { get; set; }

		public VertexGradient colorGradient { get; set; }

		public bool overrideColorTags { get; set; }

		public Material fontMaterial { get; set; }
	}
}

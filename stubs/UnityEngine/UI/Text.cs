// Unity engine stand-in: Text.
namespace UnityEngine.UI
{
	/// <summary>
	/// A UI text label: it holds its text and the settings that would shape it.
	/// </summary>
	public class Text : MaskableGraphic
	{
		public string text { get; set; } = string.Empty;

		public Font font { get; set; }

		public int fontSize { get; set; } = 14;

		public FontStyle fontStyle { get; set; }

		public TextAnchor alignment { get; set; }

		public bool supportRichText { get; set; } = true;

		public HorizontalWrapMode horizontalOverflow { get; set; }

		public VerticalWrapMode verticalOverflow { get; set; }
	}
}

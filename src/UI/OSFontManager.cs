using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// The font of the device's operating system, used where a TextMesh Pro font cannot be (a text
	/// downgraded to uGUI). One font object is made on first use and shared.
	/// </summary>
	public static class OSFontManager
	{
		private const string kFallbackFontName = "Arial";

		private static Font _fallbackFont;

		public static Font FallbackFont
		{
			get
			{
				if (_fallbackFont == null)
				{
					_fallbackFont = new Font();
					_fallbackFont.name = kFallbackFontName;
				}
				return _fallbackFont;
			}
		}
	}
}

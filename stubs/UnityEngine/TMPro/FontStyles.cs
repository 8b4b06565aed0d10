// Unity engine stand-in: FontStyles (TextMesh Pro).
using System;

namespace TMPro
{
	/// <summary>
	/// The style flags of a TextMesh Pro text; the game tests the bits by value (1, 2, 8, 16).
	/// </summary>
	[Flags]
	public enum FontStyles
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		LowerCase = 8,
		UpperCase = 16
	}
}

// Unity engine stand-in: KeyCode, the keys Input answers for (Escape is the Android back key).
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		RightArrow = 275,
		LeftArrow = 276,
	}
}

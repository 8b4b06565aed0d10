// Unity engine stand-in: TextMeshProUGUI (TextMesh Pro).
namespace TMPro
{
	/// <summary>
	/// A TextMesh Pro text in the UI.
	/// </summary>
	public class TextMeshProUGUI : TMP_Text
	{
	}
}

// Unity engine stand-in: LayoutGroup.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// The base of the components that would lay out their children; the stand-in holds the
	/// settings only.
	/// </summary>
	public abstract class LayoutGroup : UIBehaviour
	{
	}
}

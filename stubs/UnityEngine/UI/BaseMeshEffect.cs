// Unity engine stand-in: BaseMeshEffect.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// The base of the effects that would change the mesh of the graphic on their object.
	/// </summary>
	public abstract class BaseMeshEffect : UIBehaviour
	{
	}
}

// Unity engine stand-in: UIBehaviour.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// The base of the UI components.
	/// </summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}

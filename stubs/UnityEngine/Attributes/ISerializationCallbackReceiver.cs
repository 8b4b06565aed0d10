// Unity engine stand-in: ISerializationCallbackReceiver.
namespace UnityEngine
{
	/// <summary>
	/// Implemented by objects that convert their data before they are saved and after they are
	/// loaded (for example a dictionary kept as two arrays).
	/// </summary>
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}
}

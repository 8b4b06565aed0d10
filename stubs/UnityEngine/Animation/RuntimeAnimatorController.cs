// Unity engine stand-in: RuntimeAnimatorController, an animator controller asset read from its plain definition file.
namespace UnityEngine
{
	/// <summary>
	/// An animator controller (see ControllerDefinition for the file format). Instantiate gives a copy that shares the
	/// definition, which never changes; each Animator keeps its own parameters, state and behaviours.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		internal ControllerDefinition Definition;

		internal RuntimeAnimatorController() { }

		internal static RuntimeAnimatorController Load(string file, string name)
		{
			return new RuntimeAnimatorController { Definition = ControllerDefinition.Load(file), name = name };
		}
	}
}

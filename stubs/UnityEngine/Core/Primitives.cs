// Unity engine stand-in: the primitive shapes GameObject.CreatePrimitive makes (a renderer and a collider, no mesh).
namespace UnityEngine
{
	public enum PrimitiveType { Cube }

	public sealed partial class GameObject
	{
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var go = new GameObject(type.ToString());
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}
	}
}

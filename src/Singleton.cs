using UnityEngine;

/// <summary>
/// Base for the game's managers: one live component of type T, reached through Instance.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	private static bool _destroyed;
	private static int _destroyedFrame;

	/// <summary>
	/// The live instance. On first use it is the one found in the scene, or else a new one on a
	/// new GameObject named after the type, kept across scene loads. In the frame its instance is
	/// destroyed (scene teardown, quitting) this is null and nothing new is created, unless another
	/// live one is found in the scene; a later frame creates a new one on first use.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null && _destroyed && _destroyedFrame == Time.frameCount)
				{
					return null;
				}
				_destroyed = false;
				if (_instance == null)
				{
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Subclasses that override this must call base.OnDestroy().
	/// </summary>
	protected virtual void OnDestroy()
	{
		// Only the current instance (or one destroyed before anyone asked for it) marks the type
		// as gone; a second copy being destroyed leaves the live instance in place.
		if (ReferenceEquals(_instance, null) || ReferenceEquals(_instance, this))
		{
			_destroyed = true;
			_destroyedFrame = Time.frameCount;
		}
	}
}

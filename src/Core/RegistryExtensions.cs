using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// Uses the GameObject's name as the registry key.
	/// </summary>
	public static class RegistryExtensions
	{		
		/// <summary>
		/// Registers a Monoscript's instance
		/// under the object's name within the Unity Editor.
		/// </summary>
		/// <param name='unregisteredObject'>
		/// An unregistered TRegistryType object to associate with the registry key
		/// The object's Name within the Unity editor serves as the key.
		/// It is typically a Monoscript or a wrapper around a a Monoscript.
		/// </param>
		public static void Register<TRegistryType> (this Registry<TRegistryType> registry, TRegistryType unregisteredObject)
			where TRegistryType : MonoBehaviour
		{
			// Two objects with the same name share one key, so the second is not registered.
			registry.Register(unregisteredObject.name, unregisteredObject);
		}
		
		/// <summary>
		/// Unregister the specified registryKeyName and registeredObject.
		/// </summary>
		/// <param name='registeredObject'>
		/// A registered Monoscript or a wrapper around a registered Monoscript,
		/// which is typically associated with said registry key.
		/// </param>
		public static void Unregister<TRegistryType>(this Registry<TRegistryType> registry, TRegistryType registeredObject)
			where TRegistryType : MonoBehaviour
		{
			// Looks the entry up by the current name. If the object was renamed after registering,
			// its entry stays.
			registry.Unregister(registeredObject.name, registeredObject);
		}
	}
}

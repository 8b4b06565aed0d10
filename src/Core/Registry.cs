using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Core
{
	/// <summary>
	/// A registry of object.
	/// </summary>
	public class Registry<TRegistryType>
	{
		/// <summary>
		/// Stores the singleton of this Registry.
		/// </summary>
		/// <returns>
		/// The singleton.
		/// </returns>
		private static Registry<TRegistryType> _instance;
		
		/// <summary>
		/// Stores the mapping of registered monoscripts
		/// </summary>
		private Dictionary<string, TRegistryType> _registry;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Registry{TRegistryType}"/> class.
		/// The registry keeps track of registered monoscripts.
		/// </summary>
		private Registry ()
		{
			_registry = new Dictionary<string, TRegistryType>();
		}
		
		/// Instance of the singleton class
		public static Registry<TRegistryType> Instance
		{
			get
			{
				// The static field is separate for each TRegistryType, so every type gets its own
				// registry. It is created lazily, without locking.
				if (_instance == null)
				{
					_instance = new Registry<TRegistryType>();
				}
				return _instance;
			}
		}
		
		/// <summary>
		/// Registers a monoscript
		/// under the specificied registry name.
		/// </summary>
		/// <param name='registryKeyName'>
		/// Registry key name  (unique ID) to reference the monoscript.
		/// </param>
		/// <param name='unregisteredObject'>
		/// An unregistered TRegistryType object to associate with the registry key.
		/// This is typically a monoscript or a wrapper around a monoscript.
		/// </param>
		public void Register(string registryKeyName, TRegistryType unregisteredObject)
		{	
			// The first registration for a key wins, and later ones are ignored silently. A null
			// key throws.
			if (!_registry.ContainsKey(registryKeyName))
			{
				_registry.Add(registryKeyName, unregisteredObject);
			}
		}
		
		/// <summary>
		/// Unregister the specified registryKeyName and registeredObject.
		/// </summary>
		/// <param name='registryKeyName'>
		/// Registry key name of the object to unregister.
		/// </param>
		/// <param name='registeredObject'>
		/// A registered TRegistryTypeobject.
		/// Registered monoscript or a wrapper around a registered monoscript, 
		/// which is typically associated with said registry key.
		/// </param>
		public void Unregister(string registryKeyName, TRegistryType registeredObject)
		{
			TRegistryType outObj;
			// On a miss, outObj stays default(TRegistryType).
			_registry.TryGetValue(registryKeyName, out outObj);
			
			// An entry is removed only by the object that owns it. Another object with the same
			// key cannot unregister it.
			if (EqualityComparer<TRegistryType>.Default.Equals(outObj, registeredObject)) 
			{
				_registry.Remove(registryKeyName);
			}
		}
		
		/// <summary>
		/// Gets the monoscript that matches the registered monoscript name
		/// specified.
		/// </summary>
		/// <returns>
		/// The monoscript's instance.
		/// </returns>
		public TRegistryType NamedObject(string registeredObjectName)
		{
			TRegistryType outObj;
			if (_registry.TryGetValue(registeredObjectName, out outObj))
			{
				return outObj;
			}
			else
			{
				// A miss logs a warning and returns default, which is null for reference types.
				Debug.LogWarning("Specified object " + registeredObjectName + " does not exist.");
				return default(TRegistryType);
			}
						
		}
	}
}

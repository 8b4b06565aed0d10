// Unity engine stand-in: GameObject, a named node that holds components and can be active or not.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> ComponentList = new List<Component>();
		internal bool _dontDestroyOnLoad;
		internal bool _activeSelf = true;
		internal bool _isPrefab;
		readonly Transform _transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, Type.EmptyTypes) { }

		public GameObject(string name, params Type[] components)
			: this(name, components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), components.Where(t => t != typeof(RectTransform)).ToArray()) { }

		internal GameObject(string name, Type transformType, Type[] components)
		{
			this.name = name;
			_transform = (Transform)Activator.CreateInstance(transformType, true);
			_transform._gameObject = this;
			ComponentList.Add(_transform);
			EngineLoop.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return _transform; } }

		public GameObject gameObject { get { return this; } }

		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return !_destroyed && !_isPrefab && _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Any string is compared here, and the tag setter takes any value; Unity reports an error
		/// for a tag that is not defined in the project.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			if (wasActive != activeInHierarchy) EngineLoop.ActivationChanged(this, activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new[] { rc.Type0, rc.Type1, rc.Type2 })
				{
					if (required != null && GetComponent(required) == null) AddComponent(required);
				}
			}
			var component = (Component)Activator.CreateInstance(type, true);
			component._gameObject = this;
			Cloner.FillSerializedDefaults(component);
			ComponentList.Add(component);
			EngineLoop.ComponentAdded(component);
			return component;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) { return ComponentList.FirstOrDefault(c => !c._destroyed && type.IsInstanceOfType(c)); }

		public T[] GetComponents<T>() { return ComponentList.Where(c => !c._destroyed && c is T).Cast<T>().ToArray(); }

		public Component[] GetComponents(Type type) { return ComponentList.Where(c => !c._destroyed && type.IsInstanceOfType(c)).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			CollectInChildren(this, includeInactive, found);
			return found.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.Children) CollectInChildren(child.gameObject, includeInactive, found);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in ComponentList.ToArray())
			{
				if (c is MonoBehaviour && !c._destroyed) received |= MessageInvoker.Invoke(c, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Each object is sent DontRequireReceiver and options is only passed down, so this stub
		/// never logs a missing receiver; Unity logs one for RequireReceiver when nothing in the
		/// hierarchy receives the message.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in _transform.Children) child.gameObject.BroadcastMessage(methodName, parameter, options);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.LiveGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (name.Contains("/"))
				{
					if (go.transform.parent == null)
					{
						Transform found = go.transform.Find(name.TrimStart('/').Substring(name.TrimStart('/').IndexOf('/') + 1));
						if (name.TrimStart('/').StartsWith(go.name + "/") && found != null) return found.gameObject;
					}
				}
				else if (go.name == name) return go;
			}
			return null;
		}

		/// <summary>
		/// An undefined tag just finds nothing here, whereas Unity throws for it.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			return EngineLoop.LiveGameObjects().FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
		}
	}
}

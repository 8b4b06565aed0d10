// Unity engine stand-in: the frame loop (Awake/OnEnable/Start/Update/coroutines/Invoke/LateUpdate/end of frame), destruction and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Runs frames the way the engine's player loop would. The host (Player or a test) calls <see cref="Frame"/>.</summary>
	public static class EngineLoop
	{
		class Invocation
		{
			public MonoBehaviour Target;
			public string Method;
			public float Time;
			public float Repeat;
		}

		static readonly List<GameObject> _gameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<Invocation> _invocations = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Component> _pendingAwake = new List<Component>();
		static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, bool>> _pendingScenes = new List<KeyValuePair<string, bool>>();
		static int _deferDepth;

		/// <summary>Registers the code that builds a scene's objects (scene files are not written).</summary>
		public static void RegisterScene(string name, Action builder) { _sceneBuilders[name] = builder; }

		internal static bool HasScene(string name) { return _sceneBuilders.ContainsKey(name); }

		internal static int SceneIndex(string name) { return _sceneBuilders.Keys.ToList().IndexOf(name); }

		/// <summary>Destroys every object and forgets scenes, time and pending work, as a fresh start of the engine.</summary>
		public static void Reset()
		{
			foreach (GameObject go in _gameObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			_gameObjects.Clear();
			_behaviours.Clear();
			_coroutines.Clear();
			_invocations.Clear();
			_destroyQueue.Clear();
			_pendingAwake.Clear();
			_pendingScenes.Clear();
			_sceneBuilders.Clear();
			SceneLoaded = null;
			_deferDepth = 0;
			PrefabDefinition.Forget();
			Time.Reset();
			Input.Reset();
			Application.Reset();
		}

		internal static IEnumerable<GameObject> LiveGameObjects() { return _gameObjects.Where(go => !go._destroyed).ToArray(); }

		internal static void Register(GameObject go) { _gameObjects.Add(go); }

		#region Life cycle

		internal static void BeginDefer() { _deferDepth++; }

		internal static void EndDefer()
		{
			if (--_deferDepth > 0) return;
			Component[] pending = _pendingAwake.ToArray();
			_pendingAwake.Clear();
			foreach (Component c in pending) Activate(c);
		}

		internal static void ComponentAdded(Component component)
		{
			var mb = component as MonoBehaviour;
			if (mb != null) _behaviours.Add(mb);
			if (_deferDepth > 0) _pendingAwake.Add(component);
			else Activate(component);
		}

		static void Activate(Component c)
		{
			if (c._destroyed || !c.gameObject.activeInHierarchy) return;
			if (!c._awoken)
			{
				c._awoken = true;
				if (c is MonoBehaviour) MessageInvoker.Invoke(c, "Awake", null);
			}
			var b = c as Behaviour;
			if (b != null && b.enabled && !c._onEnableCalled && !c._destroyed && c.gameObject.activeInHierarchy)
			{
				c._onEnableCalled = true;
				if (c is MonoBehaviour) MessageInvoker.Invoke(c, "OnEnable", null);
			}
		}

		static void Deactivate(Component c)
		{
			if (c._onEnableCalled)
			{
				c._onEnableCalled = false;
				if (c is MonoBehaviour) MessageInvoker.Invoke(c, "OnDisable", null);
				(c as Animator)?.Disabled();
			}
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (Component c in Subtree(go).SelectMany(g => g.ComponentList.ToArray()).ToArray())
			{
				if (active && _deferDepth > 0) _pendingAwake.Add(c);
				else if (active) Activate(c);
				else
				{
					Deactivate(c);
					if (c is MonoBehaviour) StopCoroutine((MonoBehaviour)c, null, null);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.enabled) Activate(b);
			else Deactivate(b);
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.Children.ToArray())
				foreach (GameObject g in Subtree(child.gameObject)) yield return g;
		}

		internal static void ScheduleDestroy(Object obj, float delay) { _destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj._destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				// As in the engine, every script of the hierarchy gets OnDisable and OnDestroy while the others are still there.
				GameObject[] all = Subtree(go).ToArray();
				Component[] components = all.SelectMany(g => g.ComponentList).ToArray();
				foreach (Component c in components) Deactivate(c);
				foreach (Component c in components) DestroyComponent(c, false);
				foreach (Component c in components) c._destroyed = true;
				foreach (GameObject g in all) g._destroyed = true;
				if (go.transform.parent != null) go.transform.parent.Children.Remove(go.transform);
				_gameObjects.RemoveAll(g => g._destroyed);
				return;
			}
			var component = obj as Component;
			if (component != null && !(component is Transform))
			{
				DestroyComponent(component);
				component.gameObject.ComponentList.Remove(component);
				return;
			}
			obj._destroyed = true;
		}

		static void DestroyComponent(Component c, bool markDestroyed = true)
		{
			if (c._destroyed) return;
			Deactivate(c);
			var mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutine(mb, null, null);
				CancelInvoke(mb, null);
				if (c._awoken) MessageInvoker.Invoke(c, "OnDestroy", null);
				_behaviours.Remove(mb);
			}
			(c as Animator)?.Destroyed();
			if (markDestroyed) c._destroyed = true;
		}

		#endregion

		#region Coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine(owner, routine);
			// Here an inactive owner gets a coroutine that is already done, with no message,
			// whereas Unity logs an error that the coroutine couldn't be started because the game
			// object is inactive.
			if (routine == null || !owner.gameObject.activeInHierarchy)
			{
				coroutine.IsDone = true;
				return coroutine;
			}
			_coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		internal static void StopCoroutine(MonoBehaviour owner, Coroutine coroutine, IEnumerator routine)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c.Owner != owner) continue;
				if ((coroutine == null && routine == null) || c == coroutine || c.Routine == routine)
				{
					c.IsDone = true;
					_coroutines.Remove(c);
				}
			}
		}

		internal static void StopCoroutine(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c.Owner != owner || c.MethodName != methodName) continue;
				c.IsDone = true;
				_coroutines.Remove(c);
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c.IsDone || c.WaitsForEndOfFrame != endOfFrame) continue;
				if (c.Owner._destroyed) { c.IsDone = true; continue; }
				if (c.IsReady()) c.Step();
			}
			_coroutines.RemoveAll(c => c.IsDone);
		}

		/// <summary>As in the engine, a coroutine that waits on one that has finished resumes at once, in the same frame.</summary>
		internal static void ResumeWaitersOf(Coroutine finished)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (!c.IsDone && !c.Owner._destroyed && c.WaitsOn(finished)) c.Step();
			}
		}

		internal static void ScheduleInvoke(MonoBehaviour target, string method, float delay, float repeat)
		{
			_invocations.Add(new Invocation { Target = target, Method = method, Time = Time.time + delay, Repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			_invocations.RemoveAll(i => i.Target == target && (method == null || i.Method == method));
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return _invocations.Any(i => ReferenceEquals(i.Target, target) && i.Method == method);
		}

		static void RunInvocations()
		{
			foreach (Invocation i in _invocations.ToArray())
			{
				if (i.Time > Time.time || !_invocations.Contains(i)) continue;
				if (i.Repeat > 0) i.Time += i.Repeat;
				else _invocations.Remove(i);
				if (i.Target.gameObject.activeInHierarchy) MessageInvoker.Invoke(i.Target, i.Method, null);
			}
		}

		#endregion

		#region Frames

		/// <summary>Runs one frame: Start, Update, coroutines, Invoke, animators, LateUpdate, end of frame, destruction, scene loads.</summary>
		public static void Frame()
		{
			// This stub's frame has no FixedUpdate, physics or rendering step, all of which
			// Unity's player loop also runs.
			Time.Advance();
			for (int pass = 0; pass < 10; pass++)
			{
				MonoBehaviour[] unstarted = _behaviours.Where(b => !b._started && b.isActiveAndEnabled).ToArray();
				if (unstarted.Length == 0) break;
				foreach (MonoBehaviour b in unstarted)
				{
					if (b._started || !b.isActiveAndEnabled) continue;
					b._started = true;
					object result = MessageInvoker.Call(b, "Start", null);
					if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
				}
			}
			SendToStarted("Update");
			ResumeCoroutines(false);
			RunInvocations();
			Animator.UpdateAll();
			SendToStarted("LateUpdate");
			ResumeCoroutines(true);
			foreach (KeyValuePair<Object, float> entry in _destroyQueue.ToArray())
			{
				if (entry.Value > Time.time) continue;
				_destroyQueue.Remove(entry);
				DestroyNow(entry.Key);
			}
			LoadPendingScenes();
		}

		/// <summary>The app is in the background: no frame runs, only the device's clock (realtimeSinceStartup) goes on.</summary>
		public static void Sleep(float seconds) { Time.realtimeSinceStartup += seconds; }

		/// <summary>Waits (in real time, at most the given milliseconds) until no web request is on its way, so that a host's runs repeat.</summary>
		public static bool WaitForPendingIO(int milliseconds)
		{
			return System.Threading.SpinWait.SpinUntil(() => System.Threading.Volatile.Read(ref WWW.Pending) == 0, milliseconds);
		}

		static void SendToStarted(string message)
		{
			foreach (MonoBehaviour b in _behaviours.ToArray())
			{
				if (b._started && b.isActiveAndEnabled) MessageInvoker.Invoke(b, message, null);
			}
		}

		/// <summary>Sends an engine message (OnApplicationPause, OnApplicationQuit, ...) to every active script.</summary>
		public static void SendToAll(string message, object argument)
		{
			foreach (MonoBehaviour b in _behaviours.ToArray())
			{
				if (b.isActiveAndEnabled) MessageInvoker.Invoke(b, message, argument);
			}
		}

		#endregion

		#region Scenes

		internal static void QueueScene(string name, bool additive)
		{
			if (!_sceneBuilders.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			_pendingScenes.Add(new KeyValuePair<string, bool>(name, additive));
		}

		/// <summary>Tells the host that a scene was loaded (its name).</summary>
		public static event Action<string> SceneLoaded;

		/// <summary>Loads a registered scene at once (the host's first scene).</summary>
		public static void LoadSceneNow(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in LiveGameObjects())
				{
					if (go.transform.parent == null && !go._dontDestroyOnLoad && !go._isPrefab) DestroyNow(go);
				}
				Application.loadedLevelName = name;
			}
			BeginDefer();
			_sceneBuilders[name]();
			EndDefer();
			SendToAll("OnLevelWasLoaded", SceneIndex(name));
			SceneLoaded?.Invoke(name);
		}

		static void LoadPendingScenes()
		{
			while (_pendingScenes.Count > 0)
			{
				KeyValuePair<string, bool> scene = _pendingScenes[0];
				_pendingScenes.RemoveAt(0);
				LoadSceneNow(scene.Key, scene.Value);
			}
		}

		#endregion
	}
}

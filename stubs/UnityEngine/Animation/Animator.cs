// Unity engine stand-in: Animator, which runs an animator controller's state machine each frame and calls its StateMachineBehaviours.
using System.Collections.Generic;
using System.Linq;
using Node = UnityEngine.ControllerDefinition.Node;

namespace UnityEngine
{
	/// <summary>
	/// Plays a RuntimeAnimatorController (no motion: only its states, parameters, transitions and behaviours). The frame loop
	/// evaluates every active Animator after Update and before LateUpdate: the first time it enters the default state, then
	/// time passes in the state, and the first transition whose conditions hold fires (see ControllerDefinition), calling
	/// OnStateExit of the state left and OnStateEnter of the state entered; a frame with no transition calls OnStateUpdate.
	/// Setting the controller, disabling the Animator or deactivating its object starts it over from the default state
	/// with the parameters' defaults (as the engine does, without calling OnStateExit).
	/// </summary>
	public class Animator : Behaviour
	{
		/// <summary>The running state of one Animator: kept out of the fields Instantiate copies, so a copy starts over.</summary>
		sealed class Playback
		{
			public ControllerDefinition Definition;
			public Dictionary<string, double> Values;
			public Dictionary<Node, StateMachineBehaviour[]> Behaviours;
			public Node Current;
			public double Elapsed;
		}

		static readonly List<Animator> _all = new List<Animator>();

		RuntimeAnimatorController _controller;
		Playback _playback;

		public Animator() { _all.Add(this); }

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return _controller; }
			set
			{
				if (ReferenceEquals(_controller, value)) return;
				Destroyed();
				_controller = value;
			}
		}

		/// <summary>The number that stands for a state or parameter name.</summary>
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint hash = 2166136261;
				foreach (char c in name ?? "") hash = (hash ^ c) * 16777619;
				return (int)hash;
			}
		}

		public void SetTrigger(string name) { SetValue(name, 1); }

		public void SetBool(string name, bool value) { SetValue(name, value ? 1 : 0); }

		public bool GetBool(string name)
		{
			Playback p = GetPlayback();
			double value;
			if (p != null && name != null && p.Values.TryGetValue(name, out value)) return value != 0;
			Debug.LogWarning("Parameter '" + name + "' does not exist.");
			return false;
		}

		public void SetInteger(string name, int value) { SetValue(name, value); }

		public void SetFloat(string name, float value) { SetValue(name, value); }

		/// <summary>This Animator's own instances of the controller's behaviours of type T (of its states, machines and layer).</summary>
		public T[] GetBehaviours<T>() where T : StateMachineBehaviour
		{
			Playback p = GetPlayback();
			return p == null ? new T[0] : p.Behaviours.Values.SelectMany(b => b).OfType<T>().ToArray();
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Playback p = GetPlayback();
			if (p == null) return new AnimatorStateInfo();
			return p.Current == null ? Info(p.Definition.Layer.Entry, 0) : Info(p.Current, p.Elapsed);
		}

		#region Playback

		Playback GetPlayback()
		{
			if (_controller == null || _controller.Definition == null) return null;
			if (_playback != null) return _playback;
			ControllerDefinition definition = _controller.Definition;
			var playback = new Playback { Definition = definition, Behaviours = new Dictionary<Node, StateMachineBehaviour[]>() };
			foreach (Node node in new[] { definition.Layer }.Concat(definition.Nodes))
				playback.Behaviours[node] = node.Behaviours.Select(b => CreateBehaviour(definition, b)).ToArray();
			Restart(playback);
			_playback = playback;
			return playback;
		}

		static StateMachineBehaviour CreateBehaviour(ControllerDefinition definition, ControllerDefinition.BehaviourEntry entry)
		{
			var behaviour = (StateMachineBehaviour)System.Activator.CreateInstance(entry.Type, true);
			behaviour.name = entry.Type.Name;
			Cloner.FillSerializedDefaults(behaviour);
			foreach (KeyValuePair<int, string> field in entry.Fields)
			{
				try { PrefabDefinition.AssignLine(behaviour, field.Value); }
				catch (System.Exception e) { throw new System.FormatException(definition.File + ":" + field.Key + ": " + e.Message, e); }
			}
			return behaviour;
		}

		static void Restart(Playback p)
		{
			p.Current = null;
			p.Elapsed = 0;
			p.Values = p.Definition.Parameters.Values.ToDictionary(v => v.Name, v => v.Default);
		}

		void SetValue(string name, double value)
		{
			Playback p = GetPlayback();
			if (p != null && name != null && p.Values.ContainsKey(name)) p.Values[name] = value;
			else Debug.LogWarning("Parameter '" + name + "' does not exist.");
		}

		static AnimatorStateInfo Info(Node state, double elapsed)
		{
			return new AnimatorStateInfo(state.FullPathHash, state.ShortNameHash, (float)(elapsed / state.Length), state.Length);
		}

		/// <summary>The behaviours that hear a state: its own, then those of each machine around it out to the layer.</summary>
		static StateMachineBehaviour[] BehavioursOf(Playback p, Node state)
		{
			var list = new List<StateMachineBehaviour>();
			for (Node n = state; n != null; n = n.Parent) list.AddRange(p.Behaviours[n]);
			return list.ToArray();
		}

		/// <summary>Runs one frame of the state machine (the frame loop calls it for every active Animator).</summary>
		internal static void UpdateAll()
		{
			_all.RemoveAll(a => a._destroyed);
			foreach (Animator animator in _all.ToArray())
			{
				if (!animator.isActiveAndEnabled) continue;
				try { animator.Evaluate(Time.deltaTime); }
				catch (System.Exception e) { Debug.LogException(e); }
			}
		}

		void Evaluate(float deltaTime)
		{
			Playback p = GetPlayback();
			if (p == null) return;
			bool entering = p.Current == null;
			if (entering) ChangeState(p, p.Definition.Layer.Entry);
			else p.Elapsed += deltaTime;
			if (p != _playback || p.Current == null) return;
			ControllerDefinition.Transition transition = p.Definition.Transitions.FirstOrDefault(t => CanFire(p, t));
			if (transition != null)
			{
				foreach (ControllerDefinition.Condition c in transition.Conditions)
				{
					if (c.Parameter.Type == ControllerDefinition.ParameterType.Trigger) p.Values[c.Parameter.Name] = 0;
				}
				ChangeState(p, transition.To.Entry);
			}
			else if (!entering)
			{
				AnimatorStateInfo info = Info(p.Current, p.Elapsed);
				foreach (StateMachineBehaviour b in BehavioursOf(p, p.Current)) Safely(() => b.OnStateUpdate(this, info, 0));
			}
		}

		static bool CanFire(Playback p, ControllerDefinition.Transition t)
		{
			if (t.From == null ? !t.Self && p.Current.IsWithin(t.To) : !p.Current.IsWithin(t.From)) return false;
			if (!float.IsNaN(t.ExitTime) && p.Elapsed / p.Current.Length < t.ExitTime) return false;
			foreach (ControllerDefinition.Condition c in t.Conditions)
			{
				double v = p.Values[c.Parameter.Name];
				bool holds;
				switch (c.Op)
				{
					case "": holds = v != 0; break;
					case "!": holds = v == 0; break;
					case ">": holds = v > c.Value; break;
					case "<": holds = v < c.Value; break;
					case "==": holds = v == c.Value; break;
					default: holds = v != c.Value; break;
				}
				if (!holds) return false;
			}
			return true;
		}

		/// <summary>Leaves the current state (if any) for another: state exits, machine exits, machine entries, state entries.</summary>
		void ChangeState(Playback p, Node to)
		{
			Node from = p.Current;
			AnimatorStateInfo fromInfo = from == null ? new AnimatorStateInfo() : Info(from, p.Elapsed);
			StateMachineBehaviour[] exiting = from == null ? new StateMachineBehaviour[0] : BehavioursOf(p, from);
			p.Current = to;
			p.Elapsed = 0;
			foreach (StateMachineBehaviour b in exiting) Safely(() => b.OnStateExit(this, fromInfo, 0));
			if (from != null)
			{
				for (Node m = from.Parent; m.Parent != null && !to.IsWithin(m); m = m.Parent)
				{
					foreach (StateMachineBehaviour b in p.Behaviours[m]) Safely(() => b.OnStateMachineExit(this, m.FullPathHash));
				}
			}
			var entered = new List<Node>();
			for (Node m = to.Parent; m.Parent != null && (from == null || !from.IsWithin(m)); m = m.Parent) entered.Insert(0, m);
			foreach (Node m in entered)
			{
				foreach (StateMachineBehaviour b in p.Behaviours[m]) Safely(() => b.OnStateMachineEnter(this, m.FullPathHash));
			}
			AnimatorStateInfo toInfo = Info(to, 0);
			foreach (StateMachineBehaviour b in BehavioursOf(p, to)) Safely(() => b.OnStateEnter(this, toInfo, 0));
		}

		/// <summary>Calls a behaviour; an exception is logged, as the engine does, and the other behaviours still run.</summary>
		static void Safely(System.Action call)
		{
			try { call(); }
			catch (System.Exception e) { Debug.LogException(e); }
		}

		/// <summary>The frame loop's call when the Animator is disabled or its object deactivated: it starts over when enabled again.</summary>
		internal void Disabled()
		{
			if (_playback != null) Restart(_playback);
		}

		/// <summary>The frame loop's call when the Animator is destroyed (also used when the controller changes): its behaviours get OnDestroy.</summary>
		internal void Destroyed()
		{
			Playback p = _playback;
			_playback = null;
			if (p == null) return;
			foreach (StateMachineBehaviour b in p.Behaviours.Values.SelectMany(list => list))
			{
				MessageInvoker.Invoke(b, "OnDestroy", null);
				b._destroyed = true;
			}
		}

		#endregion
	}
}

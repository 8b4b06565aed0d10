// Unity engine stand-in: reads an animator controller's plain definition file (Resources/NAME.controller) into its states, parameters and transitions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// A definition has one layer ("Base Layer") and is a list of lines:
	/// "parameter TYPE NAME [DEFAULT]" declares a parameter (TYPE is bool, int, float or trigger; the default is false or 0
	/// unless given).
	/// "state PATH[; default][; length SECONDS]" declares a state. PATH is its name (spaces allowed), or "Machine/Name" for a
	/// state of a sub-state machine (a machine is made when a path first names it). "default": the state its machine starts in
	/// (otherwise the machine's first state or machine). "length": the seconds one play of the state lasts (1 unless given);
	/// normalizedTime counts them.
	/// "machine PATH[; default]" declares a sub-state machine, to give it behaviours or make it its parent's default.
	/// "behaviour TYPE" attaches a StateMachineBehaviour class (full or short name) to the last state or machine, or, before
	/// the first of them, to the layer. A machine's or the layer's behaviours hear OnStateEnter/Update/Exit of every state in
	/// it; a machine's also OnStateMachineEnter/Exit when the current state comes into it or leaves it. "FIELD = VALUE" and
	/// "FIELD += VALUE" after it set the behaviour's fields as a prefab definition does ("res:NAME" for an asset; there are no
	/// "@PATH" objects). Each Animator gets its own instances.
	/// "transition FROM -> TO[; when COND, COND...][; exit TIME][; self]": FROM is a state, a machine (any state in it) or
	/// "*" (any state); TO is a state or a machine (its default state). A COND is "NAME" (the trigger is set, or the bool is
	/// true), "!NAME" (the bool is false) or "NAME OP VALUE" with OP one of &gt; &lt; == != (int, float). "exit TIME": only
	/// once the state's normalizedTime reaches TIME; a transition with no condition waits for exit time 1 unless given.
	/// "*" transitions are tried first, then those that leave the current state (or a machine around it), in file order; a "*"
	/// transition does not re-enter
	/// the state it leads to unless "self" is given. At most one transition fires per frame; it is instant; the triggers of
	/// its conditions are reset when it fires. "#" starts a comment line.
	/// Example:
	///   parameter trigger Start
	///   parameter int Stage 0
	///   state Idle; default
	///   behaviour Belsavel.Game.CookingIdleState
	///   ctaOffset = 0,1.5,0
	///   state Cooking; length 2
	///   transition Idle -> Cooking; when Start
	///   transition Cooking -> Idle; when Stage > 2; exit 1
	/// </summary>
	internal sealed class ControllerDefinition
	{
		public const string LayerName = "Base Layer";

		public enum ParameterType { Bool, Int, Float, Trigger }

		public sealed class Parameter
		{
			public string Name;
			public ParameterType Type;
			public double Default;
		}

		/// <summary>A behaviour class attached to a node, with the field lines that set up each of its instances.</summary>
		public sealed class BehaviourEntry
		{
			public Type Type;
			public readonly List<KeyValuePair<int, string>> Fields = new List<KeyValuePair<int, string>>();
		}

		/// <summary>A state, a sub-state machine, or the layer (the root machine, with the empty path).</summary>
		public sealed class Node
		{
			public string Path;
			public bool IsMachine;
			public Node Parent;
			public Node Default;
			public float Length = 1f;
			public int FullPathHash;
			public int ShortNameHash;
			public readonly List<Node> Children = new List<Node>();
			public readonly List<BehaviourEntry> Behaviours = new List<BehaviourEntry>();

			/// <summary>The state this node starts in: itself, or a machine's default state.</summary>
			public Node Entry { get { return IsMachine ? (Default ?? Children.FirstOrDefault()).Entry : this; } }

			public bool IsWithin(Node node)
			{
				for (Node n = this; n != null; n = n.Parent) if (n == node) return true;
				return false;
			}
		}

		public sealed class Condition
		{
			public Parameter Parameter;
			public string Op;
			public double Value;
		}

		public sealed class Transition
		{
			public Node From;
			public Node To;
			public float ExitTime = float.NaN;
			public bool Self;
			public readonly List<Condition> Conditions = new List<Condition>();
		}

		static readonly Dictionary<string, ControllerDefinition> _loaded = new Dictionary<string, ControllerDefinition>();

		public readonly string File;
		public readonly Node Layer = new Node { Path = "", IsMachine = true };
		public readonly List<Node> Nodes = new List<Node>();
		public readonly Dictionary<string, Parameter> Parameters = new Dictionary<string, Parameter>();
		public readonly List<Transition> Transitions = new List<Transition>();
		readonly Dictionary<string, Node> _paths = new Dictionary<string, Node>();

		ControllerDefinition(string file)
		{
			File = file;
			_paths[""] = Layer;
		}

		public static ControllerDefinition Load(string file)
		{
			ControllerDefinition definition;
			if (_loaded.TryGetValue(file, out definition)) return definition;
			definition = new ControllerDefinition(file);
			definition.Read();
			_loaded[file] = definition;
			return definition;
		}

		void Read()
		{
			Node current = Layer;
			BehaviourEntry behaviour = null;
			var transitions = new List<KeyValuePair<int, string>>();
			int lineNumber = 0;
			foreach (string raw in System.IO.File.ReadAllLines(File))
			{
				lineNumber++;
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				try
				{
					string[] parts = line.Split(';').Select(p => p.Trim()).ToArray();
					if (line.StartsWith("parameter "))
					{
						string[] words = line.Substring(10).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
						var parameter = new Parameter { Name = words[1], Type = (ParameterType)Enum.Parse(typeof(ParameterType), words[0], true) };
						if (words.Length > 2) parameter.Default = words[2] == "true" ? 1 : words[2] == "false" ? 0 : double.Parse(words[2], CultureInfo.InvariantCulture);
						Parameters.Add(parameter.Name, parameter);
					}
					else if (line.StartsWith("state ") || line.StartsWith("machine "))
					{
						bool machine = line.StartsWith("machine ");
						string path = parts[0].Substring(machine ? 8 : 6).Trim();
						current = machine ? MachineAt(path) : AddNode(path, false);
						behaviour = null;
						foreach (string option in parts.Skip(1))
						{
							if (option == "default") current.Parent.Default = current;
							else if (option.StartsWith("length ")) current.Length = float.Parse(option.Substring(7), CultureInfo.InvariantCulture);
							else throw new FormatException("unknown option '" + option + "'");
						}
						if (!(current.Length > 0f)) throw new FormatException("a state's length must be more than 0");
					}
					else if (line.StartsWith("behaviour "))
					{
						behaviour = new BehaviourEntry { Type = PrefabDefinition.FindType(line.Substring(10).Trim()) };
						if (!typeof(StateMachineBehaviour).IsAssignableFrom(behaviour.Type)) throw new FormatException(behaviour.Type.FullName + " is not a StateMachineBehaviour");
						current.Behaviours.Add(behaviour);
					}
					else if (line.StartsWith("transition ")) transitions.Add(new KeyValuePair<int, string>(lineNumber, line));
					else if (line.Contains("=") && behaviour != null) behaviour.Fields.Add(new KeyValuePair<int, string>(lineNumber, line));
					else throw new FormatException("unknown line");
				}
				catch (Exception e)
				{
					throw new FormatException(File + ":" + lineNumber + ": " + e.Message, e);
				}
			}
			foreach (KeyValuePair<int, string> entry in transitions)
			{
				try { AddTransition(entry.Value); }
				catch (Exception e) { throw new FormatException(File + ":" + entry.Key + ": " + e.Message, e); }
			}
			if (Layer.Children.Count == 0) throw new FormatException(File + ": no state");
			foreach (Node machine in Nodes.Where(n => n.IsMachine && n.Children.Count == 0)) throw new FormatException(File + ": machine '" + machine.Path + "' has no state");
			List<Transition> any = Transitions.Where(t => t.From == null).ToList();
			Transitions.RemoveAll(t => t.From == null);
			Transitions.InsertRange(0, any);
		}

		Node AddNode(string path, bool machine)
		{
			if (_paths.ContainsKey(path)) throw new FormatException("'" + path + "' is declared twice");
			int slash = path.LastIndexOf('/');
			Node parent = slash < 0 ? Layer : MachineAt(path.Substring(0, slash));
			var node = new Node
			{
				Path = path,
				IsMachine = machine,
				Parent = parent,
				FullPathHash = Animator.StringToHash(LayerName + "." + path.Replace('/', '.')),
				ShortNameHash = Animator.StringToHash(path.Substring(slash + 1)),
			};
			parent.Children.Add(node);
			Nodes.Add(node);
			_paths[path] = node;
			return node;
		}

		Node MachineAt(string path)
		{
			Node node;
			if (!_paths.TryGetValue(path, out node)) return AddNode(path, true);
			if (!node.IsMachine) throw new FormatException("'" + path + "' is a state, not a machine");
			return node;
		}

		Node Find(string path)
		{
			Node node;
			if (path.Length == 0 || !_paths.TryGetValue(path, out node)) throw new FormatException("no state or machine '" + path + "'");
			return node;
		}

		void AddTransition(string line)
		{
			string[] parts = line.Substring(11).Split(';').Select(p => p.Trim()).ToArray();
			int arrow = parts[0].IndexOf("->");
			if (arrow < 0) throw new FormatException("a transition needs FROM -> TO");
			string from = parts[0].Substring(0, arrow).Trim();
			var transition = new Transition { From = from == "*" ? null : Find(from), To = Find(parts[0].Substring(arrow + 2).Trim()) };
			foreach (string option in parts.Skip(1))
			{
				if (option == "self") transition.Self = true;
				else if (option.StartsWith("exit ")) transition.ExitTime = float.Parse(option.Substring(5), CultureInfo.InvariantCulture);
				else if (option.StartsWith("when ")) transition.Conditions.AddRange(option.Substring(5).Split(',').Select(c => ParseCondition(c.Trim())));
				else throw new FormatException("unknown option '" + option + "'");
			}
			if (transition.Conditions.Count == 0 && float.IsNaN(transition.ExitTime)) transition.ExitTime = 1f;
			Transitions.Add(transition);
		}

		Condition ParseCondition(string text)
		{
			string[] words = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			bool negated = words[0].StartsWith("!");
			string name = words[0].TrimStart('!');
			Parameter parameter;
			if (!Parameters.TryGetValue(name, out parameter)) throw new FormatException("no parameter '" + name + "'");
			if (words.Length == 1)
			{
				if (parameter.Type != ParameterType.Bool && (negated || parameter.Type != ParameterType.Trigger)) throw new FormatException("'" + text + "' needs a bool or trigger");
				return new Condition { Parameter = parameter, Op = negated ? "!" : "" };
			}
			if (words.Length != 3 || negated || !new[] { ">", "<", "==", "!=" }.Contains(words[1]) || parameter.Type == ParameterType.Bool || parameter.Type == ParameterType.Trigger)
				throw new FormatException("'" + text + "' is not NAME OP VALUE on an int or float");
			return new Condition { Parameter = parameter, Op = words[1], Value = double.Parse(words[2], CultureInfo.InvariantCulture) };
		}
	}
}

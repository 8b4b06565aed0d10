// The start's screen: prints the active objects as a person would see them, presses buttons, sets toggles and types text.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class Screen
	{
		/// <summary>Prints the active hierarchy (under a path) with each object's texts, input fields, bars, toggles, sounds and buttons.</summary>
		public static void Tree(TextWriter output, string path)
		{
			var roots = string.IsNullOrEmpty(path)
				? UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToArray()
				: new[] { Find(path) };
			foreach (Transform root in roots) Print(output, root, 0);
		}

		static void Print(TextWriter output, Transform t, int depth)
		{
			if (!t.gameObject.activeInHierarchy) return;
			string line = new string(' ', depth * 2) + t.name;
			var text = t.GetComponent<Text>();
			if (text != null && !string.IsNullOrEmpty(text.text)) line += " \"" + text.text + "\"";
			var meshText = t.GetComponent<TMPro.TMP_Text>();
			if (meshText != null && !string.IsNullOrEmpty(meshText.text)) line += " \"" + meshText.text + "\"";
			var input = t.GetComponent<InputField>();
			if (input != null) line += " [input \"" + input.text + "\"]";
			var slider = t.GetComponent<Slider>();
			if (slider != null) line += " [bar " + slider.value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "]";
			var toggle = t.GetComponent<Toggle>();
			if (toggle != null) line += toggle.isOn ? " [x]" : " [ ]";
			var sound = t.GetComponent<AudioSource>();
			if (sound != null && sound.clip != null) line += " [sound " + sound.clip.name + (sound.isPlaying ? ", playing" : ", stopped") + ", volume " + sound.volume.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "]";
			var button = t.GetComponent<Button>();
			if (button != null) line += button.interactable ? " (button)" : " (button, disabled)";
			output.WriteLine(line);
			foreach (Transform child in t) Print(output, child, depth + 1);
		}

		/// <summary>The active object at a path of names from a root, such as "Canvas/Dialog/OkButton".</summary>
		public static Transform Find(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name == parts[0]))
			{
				Transform found = parts.Length == 1 ? root : root.Find(parts[1]);
				if (found != null && found.gameObject.activeInHierarchy) return found;
			}
			throw new ArgumentException("No active object at " + path);
		}

		static GameObject _selected;

		/// <summary>Presses the button at a path: its persistent and runtime listeners run. An element that is no button but
		/// takes the selection (ISelectHandler) is selected instead, as a tap on it would, and the one selected before is deselected.</summary>
		public static void Click(string path)
		{
			Transform target = Find(path);
			if (target.GetComponent<Button>() == null && target.GetComponent<UnityEngine.EventSystems.ISelectHandler>() != null)
			{
				if (_selected != null) foreach (var handler in _selected.GetComponents<UnityEngine.EventSystems.IDeselectHandler>()) Deliver(() => handler.OnDeselect(null));
				_selected = target.gameObject;
				foreach (var handler in _selected.GetComponents<UnityEngine.EventSystems.ISelectHandler>()) Deliver(() => handler.OnSelect(null));
				return;
			}
			var button = target.GetComponent<Button>();
			if (button == null || !button.IsInteractable()) throw new ArgumentException(path + " is not a button that can be pressed");
			Deliver(button.onClick.Invoke);
		}

		/// <summary>Delivers an input event to its listeners as the engine's event system does: an exception of a listener is logged and play goes on.</summary>
		public static void Deliver(Action listeners)
		{
			try
			{
				listeners();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		/// <summary>Sets the toggle at a path on or off, as a tap on it would: its listeners hear the change.</summary>
		public static void Toggle(string path, bool on)
		{
			var toggle = Find(path).GetComponent<Toggle>();
			if (toggle == null || !toggle.IsInteractable()) throw new ArgumentException(path + " is not a toggle that can be set");
			Deliver(() => toggle.isOn = on);
		}

		/// <summary>Types text into the input field at a path (in place of its text): its listeners hear the change.</summary>
		public static void Type(string path, string text)
		{
			var input = Find(path).GetComponent<InputField>();
			if (input == null || !input.IsInteractable()) throw new ArgumentException(path + " is not an input field that can be typed in");
			Deliver(() => input.text = text);
		}
	}
}

// The start's typed commands: what a person at the device can do, one line each.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Player
{
	/// <summary>Reads one typed command and carries it out against the running game.</summary>
	public class Commands
	{
		readonly Session _session;
		readonly TextWriter _out;

		public Commands(Session session, TextWriter output)
		{
			_session = session;
			_out = output;
			EngineLoop.SceneLoaded += name => _out.WriteLine("[loaded scene " + name + "]");
		}

		public void Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;
			string rest = words.Length > 1 ? words[1].Trim() : "";
			try
			{
				switch (words[0])
				{
					case "help":
						_out.WriteLine("help              this list");
						_out.WriteLine("frames N          run N frames (" + Time.FrameStep + " s each)");
						_out.WriteLine("wait SECONDS      run frames for that many seconds of game time");
						_out.WriteLine("tree [PATH]       the active objects (under PATH), with their texts, toggles and buttons");
						_out.WriteLine("click PATH        press the button at PATH (as shown by tree, e.g. ConnectionErrorDialog(Clone)/RetryButton)");
						_out.WriteLine("pause / resume    send the app to the background and back");
						_out.WriteLine("server stop|start take the game server stand-in off the network and back");
						_out.WriteLine("server reject M  / server accept M   make the server reject calls of method M (e.g. applyChanges), or accept them again");
						_out.WriteLine("server log        the calls and change events the server received");
						_out.WriteLine("quit              quit the game");
						break;
					case "frames":
						_session.Frames(int.Parse(rest));
						break;
					case "wait":
						_session.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
						break;
					case "tree":
						Screen.Tree(_out, rest);
						break;
					case "click":
						Screen.Click(rest);
						_session.Frames(1);
						break;
					case "pause":
						_session.Pause(true);
						_session.Frames(1);
						break;
					case "resume":
						_session.Pause(false);
						_session.Frames(1);
						break;
					case "server":
						Server(rest);
						break;
					case "quit":
						_session.Quit();
						break;
					default:
						_out.WriteLine("Unknown command '" + words[0] + "'. Type 'help'.");
						return;
				}
				_out.WriteLine("[scene " + Application.loadedLevelName + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s]");
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				_out.WriteLine("Bad arguments for '" + words[0] + "': " + e.Message);
			}
		}

		void Server(string rest)
		{
			string[] words = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (words.Length > 0 ? words[0] : "")
			{
				case "stop": _session.StopServer(); break;
				case "start": _session.StartServer(); break;
				case "reject": _session.Server.Reject(words[1], true); break;
				case "accept": _session.Server.Reject(words[1], false); break;
				case "log":
					_out.WriteLine("calls: " + string.Join(", ", _session.Server.ReceivedMethods));
					foreach (var e in _session.Server.ReceivedChangeEvents)
						_out.WriteLine("  event v" + e.ChangeEventMessage.version + " " + e.GetType().Name);
					break;
				default: throw new ArgumentException("server stop|start|reject METHOD|accept METHOD|log");
			}
		}
	}
}

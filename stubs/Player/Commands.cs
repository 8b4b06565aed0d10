// The start's typed commands: what a person at the device can do, one line each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Player
{
	/// <summary>Reads one typed command and carries it out against the running game.</summary>
	public class Commands
	{
		readonly Session _session;
		readonly TextWriter _out;
		int _urlsShown;
		bool _paused;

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
						_out.WriteLine("wait SECONDS      run frames for that many seconds of game time (paused: no frames, only the clock goes on)");
						_out.WriteLine("tree [PATH]       the active objects (under PATH), with their texts, input fields, bars, toggles, sounds and buttons");
						_out.WriteLine("click PATH        press the button at PATH (as shown by tree, e.g. MainCanvas/HUDRootView/SettingsButton)");
						_out.WriteLine("toggle PATH on|off  set the toggle at PATH");
						_out.WriteLine("type PATH TEXT    type TEXT into the input field at PATH (in place of its text)");
						_out.WriteLine("back              press the Android back key");
						_out.WriteLine("tap NAME          a finger tap on the world object NAME (a path as tree shows it, or cell:ID for a board cell)");
						_out.WriteLine("drag NAME X Z     a finger drags the world object NAME to the board slot X,Z");
						_out.WriteLine("cells             the board's cells with id, item, slot, state, selection and bubble");
						_out.WriteLine("pause / resume    send the app to the background and back");
						_out.WriteLine("server stop|start take the game server stand-in off the network and back");
						_out.WriteLine("server reject M  / server accept M   make the server reject calls of method M (e.g. applyChanges), or accept them again");
						_out.WriteLine("server log        the calls, content downloads and change events the server received");
						_out.WriteLine("facebook user|none|fail   the device's Facebook account: logins sign in as the stand-in's user, are cancelled (the start), or fail");
						_out.WriteLine("quit              quit the game");
						break;
					case "frames":
						_session.Frames(int.Parse(rest));
						break;
					case "wait":
						// In the background the device runs no frames: only its clock goes on.
						if (_paused) EngineLoop.Sleep(float.Parse(rest, CultureInfo.InvariantCulture));
						else _session.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
						break;
					case "tree":
						Screen.Tree(_out, rest);
						break;
					case "click":
						Screen.Click(rest);
						_session.Frames(1);
						break;
					case "toggle":
						int last = rest.LastIndexOf(' ');
						string state = last < 0 ? "" : rest.Substring(last + 1);
						if (state != "on" && state != "off") throw new ArgumentException("toggle PATH on|off");
						Screen.Toggle(rest.Substring(0, last), state == "on");
						_session.Frames(1);
						break;
					case "type":
						int space = rest.IndexOf(' ');
						if (space < 0) throw new ArgumentException("type PATH TEXT");
						Screen.Type(rest.Substring(0, space), rest.Substring(space + 1));
						_session.Frames(1);
						break;
					case "back":
						Input.SimulateKeyDown(KeyCode.Escape);
						_session.Frames(1);
						break;
					case "tap":
						Fingers.Tap(_session, rest);
						break;
					case "drag":
						string[] drag = rest.Split(' ');
						if (drag.Length < 3) throw new ArgumentException("drag NAME X Z");
						Fingers.Drag(_session, string.Join(" ", drag.Take(drag.Length - 2)), float.Parse(drag[drag.Length - 2], CultureInfo.InvariantCulture), float.Parse(drag[drag.Length - 1], CultureInfo.InvariantCulture));
						break;
					case "cells":
						Fingers.Cells(_out);
						break;
					case "pause":
						_session.Pause(_paused = true);
						_session.Frames(1);
						break;
					case "resume":
						_session.Pause(_paused = false);
						_session.Frames(1);
						break;
					case "server":
						Server(rest);
						break;
					case "facebook":
						if (rest != "user" && rest != "none" && rest != "fail") throw new ArgumentException("facebook user|none|fail");
						Soomla.Profile.SoomlaProfileStandIn.LoginFailure = rest == "fail" ? "The network is unreachable" : null;
						if (rest != "fail") Soomla.Profile.SoomlaProfileStandIn.LoginUser = rest == "user" ? Soomla.Profile.SoomlaProfileStandIn.SettingsUser : null;
						break;
					case "quit":
						_session.Quit();
						break;
					default:
						_out.WriteLine("Unknown command '" + words[0] + "'. Type 'help'.");
						return;
				}
				for (; _urlsShown < Application.OpenedUrls.Count; _urlsShown++) _out.WriteLine("[opened URL " + Application.OpenedUrls[_urlsShown] + "]");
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
			if (_session.Server == null && words.Length > 0 && new[] { "reject", "accept", "log" }.Contains(words[0]))
			{
				_out.WriteLine("The server stand-in is stopped.");
				return;
			}
			switch (words.Length > 0 ? words[0] : "")
			{
				case "stop": _session.StopServer(); break;
				case "start": _session.StartServer(); break;
				case "reject": _session.Server.Reject(words[1], true); break;
				case "accept": _session.Server.Reject(words[1], false); break;
				case "log":
					_out.WriteLine("calls: " + string.Join(", ", _session.Server.ReceivedMethods));
					_out.WriteLine("downloads: " + string.Join(", ", _session.Server.ReceivedDownloads));
					foreach (var e in _session.Server.ReceivedChangeEvents)
						_out.WriteLine("  event v" + e.ChangeEventMessage.version + " " + e.GetType().Name);
					break;
				default: throw new ArgumentException("server stop|start|reject METHOD|accept METHOD|log");
			}
		}
	}
}

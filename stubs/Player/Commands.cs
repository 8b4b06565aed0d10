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
						_out.WriteLine("quit              quit the game (as the device's home button would end it)");
						break;
					case "frames":
						_session.Frames(int.Parse(rest));
						break;
					case "wait":
						_session.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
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
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				_out.WriteLine("Bad arguments for '" + words[0] + "': " + e.Message);
			}
		}
	}
}

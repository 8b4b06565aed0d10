// The start: the host's part only (what the engine's player does). Starts the game server stand-in, registers the scenes,
// loads the first, runs the engine stand-in's frame loop and reads typed commands from standard input.
using System;
using System.IO;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string dataPath = Path.Combine(Path.GetTempPath(), "BakeryPlayer");
			bool newPlayer = false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) dataPath = args[i + 1];
				if (args[i] == "--new-player") newPlayer = true;
			}
			using (var session = new Session(dataPath, newPlayer ? Session.NewPlayerData(dataPath) : null))
			{
				var commands = new Commands(session, Console.Out);
				Console.WriteLine("Type 'help' for the commands.");
				commands.Execute("wait 1");
				string line;
				while (!session.HasQuit && (line = Console.ReadLine()) != null)
				{
					commands.Execute(line);
				}
			}
			return 0;
		}
	}
}

// The start's running game: the game server stand-in, the registered scenes, the frame loop.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Belsavel.Core.Initialization;
using UnityEngine;

namespace Player
{
	/// <summary>One run of the game from its first scene, as the device would start it, against the server stand-in.</summary>
	public sealed class Session : IDisposable
	{
		GameServer.GameServer _server;
		readonly string _serverData;
		readonly string _clockFile;
		readonly long _clockBase;

		// As the engine's player does, an exception that one of the game's own threads leaves unhandled (the offline cache
		// writer's, say) is logged and ends that thread, not the game.
		static Session() { System.Runtime.ExceptionServices.ExceptionHandling.SetUnhandledExceptionHandler(e => { Debug.LogException(e); return true; }); }

		/// <summary>Starts the server stand-in where the game's settings point (with its data file, or serverData), and loads the login scene.</summary>
		public Session(string dataPath, string serverData = null)
		{
			_serverData = serverData ?? Path.Combine(AppContext.BaseDirectory, "ServerData.json");
			EngineLoop.Reset();
			Application.persistentDataPath = dataPath;
			// The device's clock: the machine's plus the seconds an earlier run with this data folder had run ahead of it, going on with realtimeSinceStartup.
			_clockFile = Path.Combine(dataPath, "DeviceClock.txt");
			_clockBase = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + (File.Exists(_clockFile) ? long.Parse(File.ReadAllText(_clockFile), CultureInfo.InvariantCulture) : 0) - (long)Time.realtimeSinceStartup;
			Resources.RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
			StartServer();
			Scenes.Register();
			EngineLoop.LoadSceneNow(Scenes.Login, false);
		}

		public GameServer.GameServer Server { get { return _server; } }

		public bool HasQuit { get { return Application.HasQuit; } }

		/// <summary>Starts the server stand-in at the game's API address (AppConfig: LOCAL with a custom connect URL); in another
		/// environment the game's server is not on this machine, so none is started.</summary>
		public void StartServer()
		{
			if (_server == null && AppConfig.Instance.Environment == AppConfig.BuildEnvironment.LOCAL) _server = new GameServer.GameServer(AppConfig.Instance.ApiConnectUrl, _serverData) { Clock = () => _clockBase + (long)Time.realtimeSinceStartup };
		}

		/// <summary>Stops the server stand-in, as a lost connection would.</summary>
		public void StopServer()
		{
			if (_server != null) _server.Dispose();
			_server = null;
		}

		/// <summary>Runs frames; between frames a web request on its way is waited for, so that runs repeat.</summary>
		public void Frames(int count)
		{
			for (int i = 0; i < count && !HasQuit; i++)
			{
				EngineLoop.Frame();
				EngineLoop.WaitForPendingIO(10000);
			}
		}

		/// <summary>Writes into folder a copy of the server stand-in's data whose user has not played the first-time tutorial (a new player).</summary>
		public static string NewPlayerData(string folder)
		{
			JsonNode json = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ServerData.json")));
			json["models"].AsArray().Single(m => (string)m["key"] == "TutorialProgress")["value"]["data"] = new JsonObject();
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, "NewPlayerServerData.json");
			File.WriteAllText(path, json.ToJsonString());
			return path;
		}

		public void Wait(float seconds) { Frames(Mathf.CeilToInt(seconds / Time.FrameStep)); }

		/// <summary>Pauses the app (as the device's home button does) and resumes it.</summary>
		public void Pause(bool paused) { EngineLoop.SendToAll("OnApplicationPause", paused); }

		public void Quit() { Application.Quit(); }

		public void Dispose()
		{
			if (!HasQuit) Quit();
			File.WriteAllText(_clockFile, (_clockBase + (long)Time.realtimeSinceStartup - DateTimeOffset.UtcNow.ToUnixTimeSeconds()).ToString(CultureInfo.InvariantCulture));
			EngineLoop.Reset();
			StopServer();
		}
	}
}

using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using Belsavel.CellBoard;
using Belsavel.Game;
using Belsavel.InputHandling;

namespace Game.Tests
{
	/// <summary>A fresh engine for each test: no objects, time zero, its own data folder, the game's resources.</summary>
	public sealed class Engine : IDisposable
	{
		public Engine()
		{
			EngineLoop.Reset();
			ResetSingletons();
			Application.persistentDataPath = NewDataPath();
			Resources.RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count; i++) EngineLoop.Frame();
		}

		public void Dispose() { EngineLoop.Reset(); }

		/// <summary>A new start of the game, as the Player makes it, with its own data folder (and the server's data, or serverData).</summary>
		public static Player.Session StartGame(string dataPath = null, string serverData = null)
		{
			EngineLoop.Reset();
			ResetSingletons();
			// A new process starts with no request of an earlier one on its way (an ended game's last request could reach
			// this game's server), no connection error stored, new touch coordinators, no grocer order, the
			// call-to-action bubbles and the earnings while away enabled, and no tap message prefix.
			EngineLoop.WaitForPendingIO(10000);
			Belsavel.Core.ConnectionErrorHandler.lastErrorMessage = null;
			foreach (Type type in new[] { typeof(TappableObject), typeof(SelectableObject) })
				type.GetField("_touchCoordinator", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new TouchCoordinator());
			((IList)typeof(GrocerInventoryModel).GetField("_grocerOrderByCellIds", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
			typeof(CTABehaviour).GetField("_disabled", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
			TappableObject.tapEventPrefix = string.Empty;
			FastSimulationManager.disabled = false;
			return new Player.Session(dataPath ?? NewDataPath(), serverData);
		}

		/// <summary>A copy of the server stand-in's data with its models as edit changes them (a test's own server data).</summary>
		public static string ServerData(Action<JsonArray> edit)
		{
			string data = Path.Combine(NewDataPath(), "ServerData.json");
			Directory.CreateDirectory(Path.GetDirectoryName(data));
			JsonNode json = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ServerData.json")));
			edit(json["models"].AsArray());
			File.WriteAllText(data, json.ToJsonString());
			return data;
		}

		/// <summary>The value of the model with the key in the server's models.</summary>
		public static JsonNode Model(JsonArray models, string key) { return models.Single(m => (string)m["key"] == key)["value"]; }

		public static string NewDataPath() { return Path.Combine(Path.GetTempPath(), "GameTests", Guid.NewGuid().ToString("N")); }

		/// <summary>Forgets the game's singletons of an earlier test (each test is a new start of the game).</summary>
		public static void ResetSingletons()
		{
			foreach (Type t in typeof(Singleton<>).Assembly.GetTypes())
			{
				for (Type b = t.BaseType; b != null; b = b.BaseType)
				{
					if (!b.IsGenericType || b.ContainsGenericParameters || b.GetGenericTypeDefinition() != typeof(Singleton<>)) continue;
					foreach (var f in b.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
						f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
			}
		}
	}
}

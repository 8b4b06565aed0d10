using System;
using System.IO;
using System.Linq;
using UnityEngine;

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

		/// <summary>A new start of the game, as the Player makes it, with its own data folder.</summary>
		public static Player.Session StartGame(string dataPath = null)
		{
			EngineLoop.Reset();
			ResetSingletons();
			// A new process starts with no connection error stored.
			Belsavel.Core.ConnectionErrorHandler.lastErrorMessage = null;
			return new Player.Session(dataPath ?? NewDataPath());
		}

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

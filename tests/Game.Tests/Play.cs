// The usings every test file shares.
global using System.Linq;
global using Player;
global using UnityEngine;
global using Xunit;
global using static Game.Tests.Play;
using Belsavel.Shop;
using Belsavel.UI;

namespace Game.Tests
{
	/// <summary>What the tests do and read as a player would: start the game, press, tap, read the screen and the server's log.</summary>
	static class Play
	{
		/// <summary>Starts the game (with its own data folder, when given) and waits for the board.</summary>
		public static Session StartBoard(string dataPath = null)
		{
			Session session = Engine.StartGame(dataPath);
			session.Wait(3);
			return session;
		}

		/// <summary>Starts the game, waits for the board and closes the start notice.</summary>
		public static Session StartNoticeClosed(string dataPath = null)
		{
			Session session = StartBoard(dataPath);
			if (Shown("MainCanvas/MandatoryNoticeDialog")) Click(session, "MainCanvas/MandatoryNoticeDialog/OkButton");
			return session;
		}

		/// <summary>Closes the views the start queues (the server's notices, the intro of the quest that starts and its quest dialog) until none is left.</summary>
		public static void CloseStartViews(Session session)
		{
			string[] closers = { "MainCanvas/MandatoryNoticeDialog/OkButton", "MainCanvas/RateThisGameDialog/LaterButton", "MainCanvas/QuestIntroDialog/CloseButton", "MainCanvas/QuestDialog/CloseButton" };
			for (int i = 0; i < 20 && ViewPresentationManager.Instance.IsPresenting(); i++)
			{
				string closer = closers.FirstOrDefault(Shown);
				if (closer != null) Press(session, closer);
				else session.Wait(0.5f);
			}
		}

		/// <summary>Presses the button at the path and waits a second.</summary>
		public static void Click(Session session, string path)
		{
			Player.Screen.Click(path);
			session.Wait(1);
		}

		/// <summary>Presses the button at the path and waits half a second, for what it opens or closes to finish its animation.</summary>
		public static void Press(Session session, string path)
		{
			Player.Screen.Click(path);
			session.Wait(0.5f);
		}

		/// <summary>Taps the object (a cell, "cell:ID", or a path) and waits a second.</summary>
		public static void Tap(Session session, string name)
		{
			Fingers.Tap(session, name);
			session.Wait(1);
		}

		/// <summary>The text of the label at the path.</summary>
		public static string Text(string path) { return Player.Screen.Find(path).GetComponent<UnityEngine.UI.Text>().text; }

		/// <summary>The text of the label at the path under an object.</summary>
		public static string Text(Transform under, string path) { return under.Find(path).GetComponent<UnityEngine.UI.Text>().text; }

		/// <summary>Whether an active object is at the path.</summary>
		public static bool Shown(string path)
		{
			try { Player.Screen.Find(path); return true; }
			catch (System.ArgumentException) { return false; }
		}

		/// <summary>The type names of the change events the server has received, after waiting for them to be sent.</summary>
		public static string[] SentEvents(Session session)
		{
			session.Wait(25);
			return session.Server.ReceivedChangeEvents.Select(e => e.GetType().Name).ToArray();
		}

		/// <summary>The change events of that type the server has received.</summary>
		public static T[] SentEvents<T>(Session session) { return session.Server.ReceivedChangeEvents.OfType<T>().ToArray(); }

		/// <summary>The player's amount of the currency.</summary>
		public static int Currency(CurrencyManager.CurrencyType type) { return CurrencyManager.Instance.CurrencyAmount(type); }

		/// <summary>The player's coins.</summary>
		public static int Cash { get { return Currency(CurrencyManager.CurrencyType.CASH); } }
	}
}

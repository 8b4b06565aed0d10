using System;
using System.IO;
using System.Linq;
using Belsavel.Core;
using Belsavel.Game;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class StartTests
	{
		[Fact]
		public void StartLogsInFillsTheModelsAndOpensTheGameScene()
		{
			using (var session = Engine.StartGame())
			{
				session.Wait(3);
				Assert.Contains("login", session.Server.ReceivedMethods);
				Assert.Equal(500, UserInfo.Instance.Cash);
				Assert.Equal("GameScene", Application.loadedLevelName);
			}
		}
	}
}

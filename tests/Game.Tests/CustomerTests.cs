using System;
using System.Collections.Generic;
using System.Diagnostics;
using Belsavel.CellBoard;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.UI;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>
	/// Customers (server data: a door on wall 10,0 with the customers' spawn point at its entry, a table (cell 30) with
	/// two chairs (31, 32), counter 1; a customer every 2 s of real time while fewer than 2 are in, each waiting 30 s
	/// for food and eating 5 s; the food critic (item 951) a loot customer of weight 1 beside plain customers of weight
	/// 0, who always drops 25 coins; sponge cake (351) pays 10 coins a serving).
	/// </summary>
	[Collection("Engine")]
	public class CustomerTests
	{
		const string SpawnPoint = "Board/Wall 10,0 AlongX/WallDeco 10,0 AlongX/Door(Clone)/CustomerSpawnPoint(Clone)";

		/// <summary>Runs frames until the condition holds (the spawn point times customers in real time, so a frame's
		/// 0.05 s lasts at least 5 ms: game time stays within ten times real time, short of the timed re-login).</summary>
		static void FramesUntil(Session session, Func<bool> condition)
		{
			for (Stopwatch watch = Stopwatch.StartNew(); !condition() && watch.Elapsed.TotalSeconds < 30; System.Threading.Thread.Sleep(5)) session.Frames(1);
			Assert.True(condition());
		}

		static CounterCellBehaviour Counter { get { return CellRegistry.Instance.GetCellById(1).GetComponent<CounterCellBehaviour>(); } }

		[Fact]
		public void CustomersComeInTakeAServingEachSitEatAndPayTheirTips()
		{
			using (Session session = StartBoard())
			{
				int cash = Cash;
				Counter.CollectFood(351, 2, 0);
				FramesUntil(session, () => Cash == cash + 20);
				FramesUntil(session, () => GameObject.Find("FloatingText") != null);
				Assert.Equal("+ 10 coins", Text(GameObject.Find("FloatingText").transform, "Rise/Text"));
				Assert.Equal(0, Counter.TotalOrderQuantity);
				Customer plain = Object.FindObjectsOfType<Customer>().Single(c => c.GetComponent<LootCustomer>() == null);
				Assert.True(plain.transform.position.z > 0);
				session.Wait(21);
				ServeFoodChangeEventMessage[] served = SentEvents<ServeFoodChangeEventMessage>(session);
				Assert.Equal(2, served.Length);
				Assert.All(served, e => Assert.Equal(new[] { 10, 1, 351 }, new[] { e.income, e.quantity, e.secondaryItemId }));
				Assert.Equal(1UL, served[0].cellChangeEventMessage.cellId);
				Assert.True(plain == null);
			}
		}

		[Fact]
		public void TappingTheLootCustomersBubbleDropsItsLootWhereItStoodAndItLeaves()
		{
			using (Session session = StartBoard())
			{
				Counter.CollectFood(351, 2, 0);
				string bubble = SpawnPoint + "/LootCustomer_951(Clone)/CTA/CTALootCustomer(Clone)";
				FramesUntil(session, () => GameObject.Find("CTALootCustomer(Clone)") != null);
				LootCustomer critic = Object.FindObjectOfType<LootCustomer>();
				Vector3 stood = critic.transform.position;
				Fingers.Tap(session, bubble);
				Assert.True(UserLootCustomerList.Instance.LoadById(951).lastLeaveTime > 0);
				Assert.Null(GameObject.Find("CTALootCustomer(Clone)"));
				session.Wait(0.5f);
				Assert.Equal(stood, Player.Screen.Find("MainCanvas/Doober").GetComponent<FollowTransformUIObject>().TargetTransform.position);
				int cash = Cash;
				Player.Screen.Click("MainCanvas/Doober");
				Assert.Equal(cash + 25, Cash);
				session.Wait(21);
				Assert.Equal(951, SentEvents<LootCustomerCTATappedChangeEventMessage>(session).Single().lootCustomerItemId);
				Assert.True(critic == null);
				Assert.Null(Object.FindObjectOfType<LootCustomer>());
			}
		}

		[Fact]
		public void AFirstLootCustomerOfWeightOneIsPickedUnlessItIsAlreadyIn()
		{
			using (Session session = StartBoard())
			{
				Assert.Equal(951, LootCustomerManager.Instance.PossibleLootCustomerItemId(new List<int>()));
				Assert.Equal(0, LootCustomerManager.Instance.PossibleLootCustomerItemId(new List<int> { 951 }));
			}
		}

		[Fact]
		public void ACustomerWithNoFoodToTakeLeavesAfterItsWaitWithoutPaying()
		{
			// From the start, so that the customer is seen in the frame it comes in.
			using (Session session = Engine.StartGame())
			{
				FramesUntil(session, () => Object.FindObjectOfType<Customer>() != null);
				int cash = Cash;
				Customer waiting = Object.FindObjectOfType<Customer>();
				session.Wait(29);
				Assert.False(waiting == null);
				session.Wait(3);
				Assert.True(waiting == null);
				Assert.Equal(cash, Cash);
				Assert.Empty(SentEvents<ServeFoodChangeEventMessage>(session));
			}
		}
	}
}

using System;
using System.Collections.Generic;
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.Events;
using Belsavel.Game.ChangeEvents;
using Belsavel.Items;
using Belsavel.Shop;
using Belsavel.UI;
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
using UnityEngine;

namespace Belsavel.Game
{
	[Serializable]
	public class Customer : NPC
	{
		#region Constructors

		public Customer()
		{
		}

		#endregion

		#region Constant Fields

		private const int kFoodAmountGrabbedFromCounter = 1;
		private const string kFloatingTextPrefab = "FloatingText";
		private static Vector3 kTipTextOffset = Vector3.up * 1f;

		#endregion

		#region Fields

		private readonly HashSet<TableCellBehaviour> _reservedTables = new HashSet<TableCellBehaviour>();

		private GameObject _food;
		private int _foodItemId;
		private int _tipAmount;

		private TableCellBehaviour _table;

		#endregion

		#region Properties

		public long EatingStartTime { get; private set; }

		public bool HasFood
		{
			get
			{
				return _foodItemId > 0;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Ends any meal in progress (paying its tip) and releases every table reservation, so a
		/// customer destroyed mid-meal leaves no food placed and no table held.
		/// </summary>
		protected override void OnDestroy()
		{
			DoneEatingFood();
			FreeUpReservedTables();

			base.OnDestroy();
		}

		/// <summary>
		/// Does nothing without food. The held food object is destroyed once the item is on the
		/// table, so only one copy of the food is visible.
		/// </summary>
		public void PlaceFoodOnTable(TableCellBehaviour table)
		{
			if (!HasFood)
			{
				return;
			}

			_table = table;
			_table.PlaceFood(_foodItemId);

			if (_food != null)
			{
				Destroy(_food);
				_food = null;
			}
		}

		public void StartEating()
		{
			EatingStartTime = TimeUtils.Now;
		}

		/// <summary>
		/// Pays the tip only once: clearing _foodItemId first makes HasFood false, so a second call
		/// from another state or from OnDestroy returns early.
		/// </summary>
		public void DoneEatingFood()
		{
			if (!HasFood)
			{
				return;
			}

			_foodItemId = 0;

			var position = transform.position;

			// With a table, the food is removed from it and the tip text appears over the table
			// rather than over the customer.
			if (_table != null)
			{
				_table.RemoveFood();
				position = _table.transform.position;
			}

			if (_tipAmount > 0)
			{
				CurrencyManager.Instance.AddCurrency(_tipAmount, CurrencyManager.CurrencyType.CASH);

				var tipText = string.Format(AppSharedStrings.CustomerTipStringFormat, _tipAmount);
				WorldSpaceFloatingTextViewController.Present(new WorldSpaceFloatingTextViewController(kFloatingTextPrefab, position + kTipTextOffset, tipText, null));
			}
		}

		/// <summary>
		/// Elapsed time is scaled by Time.timeScale, so at a time scale of 0 a customer never
		/// finishes eating.
		/// </summary>
		public bool IsDoneEating()
		{
			return (TimeUtils.Now - EatingStartTime) * Time.timeScale > AppConstants.Instance.AvatarEatingTime;
		}

		//Returns true if there exists an open table.
		public bool CanFindOpenTable()
		{
			var waypoints = NPCWaypointManager.GetWaypointsOfType(NPCWaypointType.Chair);

			return (waypoints.Length > 0);
		}

		//Look for available tables and find the closest one to go to.
		//If not, fire the callback noOpenTableCallback.
		//If we found a table, call pathFoundCallback with the chair waypoint that we found.
		// Otherwise, pathNotFoundCallback.
		public void NavigateToOpenTable(Action<NPCWaypoint> pathFoundCallback, Action noPathFoundCallback, Action noOpenTableCallback)
		{
			if (!CanFindOpenTable())
			{
				noOpenTableCallback();

				return;
			}

			// Reservations from an earlier search are released first so that the set holds only
			// the tables reserved in this search.
			FreeUpReservedTables();

			var waypoints = NPCWaypointManager.GetWaypointsOfType(NPCWaypointType.Chair);
			var waypointsToSearch = new List<NPCWaypoint>();

			foreach (var waypoint in waypoints)
			{
				var chairWaypoint = waypoint as ChairNPCWaypoint;
				if (chairWaypoint == null || chairWaypoint.Table == null)
				{
					continue;
				}

				// Several chairs can share a table; HashSet.Add means each table is reserved only
				// once, while every chair is still searched.
				if (_reservedTables.Add(chairWaypoint.Table))
				{
					chairWaypoint.Table.ReserveForNPC(this);
				}

				waypointsToSearch.Add(waypoint);
			}

			if (_reservedTables.Count == 0)
			{
				noOpenTableCallback();
				return;
			}


			// Whether a path is found or not, every reservation is released before the caller is
			// notified.
			Action<NPCWaypoint> waypointFoundCallback = waypoint =>
			{
				FreeUpReservedTables();
				pathFoundCallback(waypoint);
			};

			Action waypointNotFoundCallback = () =>
			{
				FreeUpReservedTables();
				noPathFoundCallback();
			};

			Action<NPCWaypoint> waypointPositionedCallback = waypoint =>
			{
				transform.rotation = waypoint.transform.rotation;
			};

			NavigateToFirstPathableWaypoint(waypointsToSearch.ToArray(), waypointFoundCallback, waypointNotFoundCallback, waypointPositionedCallback);
		}

		private void FreeUpReservedTables()
		{
			foreach (var table in _reservedTables)
			{
				table.UnreserveFromNPC(this);
			}

			_reservedTables.Clear();
		}

		//Checks if the NPC can grab food from the counter passed in
		public bool CanGrabFoodFromCounter(CounterCellBehaviour counter)
		{
			// first check that there is a counter
			if (counter == null)
			{
				return false;
			}

			// then check number of items
			if (HasFood)
			{
				return false;
			}

			return true;
		}

		//The NPC grabs food from counter
		//Returns true if the item transfer from the counter is successfull.
		//Returns false if the npc wants to eat but cannot take any food from the counter.
		public bool GrabFoodFromCounter(CounterCellBehaviour counter, Action OnFoodInstantiated = null)
		{
			if (!CanGrabFoodFromCounter(counter))
			{
				return false;
			}

			// The item id and tip are read before ServeFood. If serving fails, those values are
			// cleared again so HasFood stays false when the method returns false.
			_foodItemId = counter.SecondaryItemId;
			_tipAmount = counter.IncomeFromServingQuantity(kFoodAmountGrabbedFromCounter);

			if (!counter.ServeFood(kFoodAmountGrabbedFromCounter))
			{
				_foodItemId = 0;
				_tipAmount = 0;
				return false;
			}

			// The instantiator is destroyed inside the callback once the food has been attached.
			// The food is parented to the holder's transform when there is one, otherwise to the
			// customer, and placed at local zero.
			var instantiator = gameObject.GetOrAddComponent<ItemInstantiator>();
			instantiator.InstantiateItem(_foodItemId, newObject =>
			{
				_food = newObject;

				// Did we decorate the npc to be a certain shape?
				var transformHolder = GetComponent<TransformHolder>();

				// Parent the object to us
				_food.transform.parent = transform;

				// If we did use the holder, attach to it
				if(transformHolder != null && transformHolder.transformRef != null)
				{
					_food.transform.parent = transformHolder.transformRef;
				}


				//Now zero it out.
				_food.transform.localPosition = Vector3.zero;

				Destroy(instantiator);
				instantiator = null;

				OnFoodInstantiated = OnFoodInstantiated ?? (() => { });
				OnFoodInstantiated();
			});

			return true;
		}

		/// <summary>
		/// A navigation pause is treated like destruction: the meal ends and all reservations are
		/// released.
		/// </summary>
		protected override void HandleNPCNavigationPaused()
		{
			DoneEatingFood();
			FreeUpReservedTables();

			base.HandleNPCNavigationPaused();
		}

		#endregion
	}
}

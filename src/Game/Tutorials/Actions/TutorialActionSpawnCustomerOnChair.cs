/*
 * Seats a tutorial customer on a chair. It finds a chair waypoint, loads the tutorial customer
 * prefab onto a new placeholder object, and in the load callback has the customer take food from
 * the next counter with food. The customer is then parented to the chair and the waypoint is
 * notified. The food goes to the chair's table when the grab completes.
 */
namespace Belsavel.Game.Tutorials.Actions {
	using UnityEngine;

	using Belsavel.CellBoard;
	using Belsavel.CellBoard.NPCs;
	using Belsavel.Core;
	using Belsavel.Tutorials;

	public class TutorialActionSpawnCustomerOnChair : TutorialAction
	{
		private TutorialActionCellInfo _cellInfo = default(TutorialActionCellInfo);

		public TutorialActionSpawnCustomerOnChair()
		{
		}

		public override void OnActionStarted()
		{
			ChairNPCWaypoint chairWaypoint = this.GetChairWaypoint();
			if (chairWaypoint == null) return;
			
			GameObject placeHolder = new GameObject("TutorialCustomer");
			PrefabLoader.InstantiateOnObject(placeHolder, "tutorial_customer", delegate(GameObject customerObject) {
				Customer customer = customerObject.GetOrAddComponent<Customer>();
				CounterCellBehaviour counter = Singleton<CookingProductManager>.Instance.NextCounterWithFood();

				// If the customer cannot take food from that counter, the loaded customer object
				// is destroyed and the chair stays unseated.
				if (!customer.CanGrabFoodFromCounter(counter)) {
					Object.Destroy(customerObject);
					return;
				}

				customer.GrabFoodFromCounter(counter, delegate () 
				{
					customer.PlaceFoodOnTable(chairWaypoint.Table);
				});

				// With worldPositionStays false, the fixed local offset sets the customer's
				// position relative to the chair.
				customerObject.transform.SetParent(chairWaypoint.Chair.transform, false);
				customerObject.transform.localPosition = new Vector3(-0.55f, 0, -0.5f);

				chairWaypoint.OnNPCArrivedToMe(customer);
			});
		}

		public override void OnActionEnded()
		{
		}

		public override void LoadFromMessage(TutorialActionMessage message)
		{
			this._cellInfo = new TutorialActionCellInfo(message);

			base.LoadFromMessage(message);
		}

		/// <summary>
		/// Prefers the first waypoint of the configured chair cell. Only when the cell or its chair
		/// behaviour is missing does it fall back to any chair-type waypoint. If the first waypoint
		/// is not a ChairNPCWaypoint, or no chair waypoint exists, the result is null.
		/// </summary>
		private ChairNPCWaypoint GetChairWaypoint()
		{
			// First, look up the chair cell's waypoints and take the first one
			Cell cell = this._cellInfo.GetCell();
			if (cell != null)
			{
				var chairBehaviour = cell.GetComponent<ChairCellBehaviour>();
				if (chairBehaviour != null)
				{
					return chairBehaviour.waypoints.GetFirst() as ChairNPCWaypoint;
				}
			}

			// As a failure toleration, look up all NPCWaypoints with Chair type and return the first one
			var waypoint = NPCWaypointManager.GetAnyWaypointOfType(NPCWaypointType.Chair) as ChairNPCWaypoint;
			if (waypoint == null) return null;

			return waypoint;
		}
	}
}

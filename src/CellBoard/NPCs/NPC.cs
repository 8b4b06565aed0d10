using System;
using System.Collections.Generic;

using UnityEngine;

using Belsavel.Core;
using Belsavel.Game;

namespace Belsavel.CellBoard.NPCs
{
	/// <summary>
	/// A person walking the board (a customer). Its animator's states drive it; it walks to
	/// waypoints. Path finding is a plain stand-in: every waypoint is reachable, and the NPC walks
	/// straight to it at the avatars' step speed (AvatarStepSize x AvatarStepFrequency a second,
	/// frame by frame), so it arrives after a number of frames that grows with the distance. An NPC
	/// spawned outside (under a door) comes in through that door on its first walk: it passes the
	/// door's entry and exit waypoints, which hear it pass, on its way. All NPCs are announced as
	/// they wake and as they are destroyed. A navigation pause sends the NPC away (it is destroyed).
	/// </summary>
	public class NPC : MonoBehaviour
	{
		public static event Action<NPC> GameObjectAwokenEvent = delegate { };
		public static event Action<NPC> GameObjectDestroyedEvent = delegate { };

		NPCWaypoint _currentWaypoint;
		NPCWaypoint _destination;
		Action<NPCWaypoint> _onArrived;
		Action<NPCWaypoint> _onPositioned;
		readonly Queue<NPCWaypoint> _passing = new Queue<NPCWaypoint>();
		bool _cameIn;

		/// <summary>
		/// The waypoint the NPC last reached (or is held at).
		/// </summary>
		public NPCWaypoint CurrentWaypoint
		{
			get { return _currentWaypoint; }
			internal set
			{
				if (_currentWaypoint != null && _currentWaypoint != value && _currentWaypoint.occupant == this)
				{
					_currentWaypoint.occupant = null;
				}
				_currentWaypoint = value;
			}
		}

		protected virtual void Awake()
		{
			// The animator's customer states act on this NPC.
			Animator animator = GetComponent<Animator>();
			if (animator != null)
			{
				foreach (CustomerStateMachineBehaviour state in animator.GetBehaviours<CustomerStateMachineBehaviour>())
				{
					state.NPC = this;
				}
			}
			NPCEventManager.NPCNavigationPaused += HandleNPCNavigationPaused;
			GameObjectAwokenEvent(this);
		}

		protected virtual void OnDestroy()
		{
			NPCEventManager.NPCNavigationPaused -= HandleNPCNavigationPaused;
			ReleaseWaypoint(_destination);
			ReleaseWaypoint(_currentWaypoint);
			GameObjectDestroyedEvent(this);
		}

		/// <summary>
		/// True while the NPC is on its way to a waypoint it asked a path to.
		/// </summary>
		public bool IsRequestingPath()
		{
			return _destination != null;
		}

		/// <summary>
		/// Walks to the first of the waypoints that is still open. On arrival the NPC stands at
		/// it, turned by positionedCallback, then pathFoundCallback hears which one it reached and
		/// the waypoint tells its listeners. With none open (or navigation paused),
		/// noPathFoundCallback is called at once.
		/// </summary>
		public void NavigateToFirstPathableWaypoint(NPCWaypoint[] waypoints, Action<NPCWaypoint> pathFoundCallback, Action noPathFoundCallback, Action<NPCWaypoint> positionedCallback)
		{
			NPCWaypoint destination = null;
			if (!NPCEventManager.IsNavigationPaused)
			{
				destination = Array.Find(waypoints, waypoint => waypoint != null && (waypoint.occupant == null || waypoint.occupant == this));
			}
			if (destination == null)
			{
				noPathFoundCallback();
				return;
			}

			CurrentWaypoint = null;
			ReleaseWaypoint(_destination);
			_destination = destination;
			if (destination.type == NPCWaypointType.Chair)
			{
				destination.occupant = this;
			}
			_onArrived = pathFoundCallback;
			_onPositioned = positionedCallback;

			Door door = GetComponentInParent<Door>();
			if (!_cameIn && door != null)
			{
				_cameIn = true;
				_passing.Enqueue(door.entryPoint);
				if (destination != door.exitPoint)
				{
					_passing.Enqueue(door.exitPoint);
				}
			}
		}

		void Update()
		{
			if (_destination == null || !_destination.gameObject.activeInHierarchy)
			{
				return;
			}

			NPCWaypoint target = _passing.Count > 0 ? _passing.Peek() : _destination;
			float speed = AppConstants.Instance.AvatarStepSize * AppConstants.Instance.AvatarStepFrequency;
			float step = (speed > 0f ? speed : 1f) * Time.deltaTime;
			Vector3 offset = target.transform.position - transform.position;
			float distance = Vector3.Distance(target.transform.position, transform.position);
			if (distance > step)
			{
				transform.position = transform.position + offset * (step / distance);
				return;
			}
			if (target != _destination)
			{
				transform.position = target.transform.position;
				_passing.Dequeue().NPCArrived(this);
				return;
			}

			NPCWaypoint reached = _destination;
			Action<NPCWaypoint> onArrived = _onArrived;
			Action<NPCWaypoint> onPositioned = _onPositioned;
			_destination = null;
			_onArrived = null;
			_onPositioned = null;

			transform.position = reached.transform.position;
			_currentWaypoint = reached;
			if (onPositioned != null)
			{
				onPositioned(reached);
			}
			onArrived(reached);
			reached.NPCArrived(this);
		}

		void ReleaseWaypoint(NPCWaypoint waypoint)
		{
			if (waypoint != null && waypoint.occupant == this)
			{
				waypoint.occupant = null;
			}
		}

		protected virtual void HandleNPCNavigationPaused()
		{
			Destroy(gameObject);
		}
	}
}

using System;

using UnityEngine;

using Belsavel.Core;
using Belsavel.InputHandling;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The building side of a cell whose item takes time to build (its item's buildMaturity): it
	/// plays the building's state machine (AnimatorControllerName, with CellBuildingStateMachineBehaviour
	/// states) from the cell's state, moving on by the triggers IsUnderConstruction, IsBeingBuilt,
	/// IsReadyForTapping and IsFullyBuilt, and tells its states when the player selects the
	/// building (OnSelected). While being built the cell's startTime is the time the building
	/// completes.
	/// </summary>
	[RequireComponent(typeof(Cell))]
	public class CellBuildingBehaviour : MonoBehaviour, ISelectionSubscriber
	{
		protected const string kIsUnderConstruction = "IsUnderConstruction";
		protected const string kIsBeingBuilt = "IsBeingBuilt";
		protected const string kIsReadyForTapping = "IsReadyForTapping";
		protected const string kIsFullyBuilt = "IsFullyBuilt";

		/// <summary>
		/// Raised when the player selects the building.
		/// </summary>
		public event Action OnSelected = delegate { };

		protected Cell _cell;
		protected Animator _animator;

		bool _wasBeingBuilt;

		protected virtual string AnimatorControllerName
		{
			get { return "CellBuildingStateMachine"; }
		}

		/// <summary>
		/// Seconds the item takes to build.
		/// </summary>
		public long Maturity
		{
			get
			{
				return _cell.item.ItemInfo == null ? 0 : _cell.item.ItemInfo.CellBoardItem.buildMaturity;
			}
		}

		/// <summary>
		/// Seconds until the building completes; 0 once it has.
		/// </summary>
		public long TimeLeft
		{
			get { return _cell.IsBeingBuilt() ? _cell.CellInfo.BaseCell.startTime - TimeUtils.Now : 0; }
		}

		public long TimeElapsed
		{
			get { return Maturity - TimeLeft; }
		}

		protected virtual void Awake()
		{
			_cell = GetComponent<Cell>();
		}

		protected virtual void Start()
		{
			SetupStateMachine();
		}

		protected virtual void OnDestroy()
		{
			gameObject.RemoveComponent<Animator>();
		}

		void Update()
		{
			// The building completes by time passing: the machine moves on once, when it does.
			bool beingBuilt = _cell.IsBeingBuilt();
			if (_wasBeingBuilt && !beingBuilt)
			{
				BuildingTimeOver();
			}
			_wasBeingBuilt = beingBuilt;
		}

		/// <summary>
		/// The trigger of the state the cell is in now.
		/// </summary>
		protected virtual string CurrentStateTrigger()
		{
			if (_cell.IsUnderConstruction())
			{
				return kIsUnderConstruction;
			}
			return _cell.IsBeingBuilt() ? kIsBeingBuilt : kIsFullyBuilt;
		}

		/// <summary>
		/// Called once when the building time runs out while the behaviour watches.
		/// </summary>
		protected virtual void BuildingTimeOver()
		{
			_animator.SetTrigger(kIsFullyBuilt);
		}

		/// <summary>
		/// Moves the state machine by one of the triggers.
		/// </summary>
		protected void SetStateTrigger(string trigger)
		{
			_animator.SetTrigger(trigger);
		}

		void SetupStateMachine()
		{
			_animator = gameObject.GetOrAddComponent<Animator>();
			// Each building gets its own copy of the controller.
			_animator.runtimeAnimatorController = Instantiate((RuntimeAnimatorController)Resources.Load(AnimatorControllerName));
			foreach (CellBuildingStateMachineBehaviour state in _animator.GetBehaviours<CellBuildingStateMachineBehaviour>())
			{
				state.BuildingBehaviour = this;
			}
			_wasBeingBuilt = _cell.IsBeingBuilt();
			_animator.SetTrigger(CurrentStateTrigger());
		}

		#region ISelectionSubscriber
		public void OnManagedSelection()
		{
			OnSelected();
		}

		public void OnManagedDeselection()
		{
		}

		public bool IsActive()
		{
			return isActiveAndEnabled;
		}
		#endregion
	}
}

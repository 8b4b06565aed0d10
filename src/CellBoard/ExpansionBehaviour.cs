using UnityEngine;

using Belsavel.Core;
using Belsavel.Expansion;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Scene object of one expansion next to the board: it plays the expansion's state machine
	/// (AnimatorControllerName, with ExpansionStateMachineBehaviour states) from its model, by the
	/// bools ExpansionStarted and ExpansionMature, and tells the listener when it is started or
	/// finished. Setup must run once after the object is made.
	/// </summary>
	public class ExpansionBehaviour : MonoBehaviour
	{
		protected int _expansionId;
		protected IExpansionFeatureListener _listener;
		protected Animator _animator;

		protected virtual string AnimatorControllerName
		{
			get { return "ExpansionStateMachine"; }
		}

		public IExpansionMessage ExpansionMessage { get; private set; }

		public ExpansionModel ExpansionModel { get; protected set; }

		public long TimeLeft
		{
			get { return ExpansionModel.TimeLeft; }
		}

		public bool IsExpansionTimerFinished
		{
			get { return ExpansionModel.IsStarted && !ExpansionModel.IsExpanding; }
		}

		public virtual void Setup(int expansionId, IExpansionFeatureDatasource datasource, IExpansionFeatureListener listener)
		{
			_expansionId = expansionId;
			_listener = listener;
			ExpansionMessage = Singleton<SharedExpansionList>.Instance.GetExpansionById(expansionId);
			LoadExpansionModel(datasource);

			_animator = gameObject.GetOrAddComponent<Animator>();
			// Each expansion gets its own copy of the controller.
			_animator.runtimeAnimatorController = Instantiate((RuntimeAnimatorController)Resources.Load(AnimatorControllerName));
			foreach (ExpansionStateMachineBehaviour state in _animator.GetBehaviours<ExpansionStateMachineBehaviour>())
			{
				state.ExpansionBehaviour = this;
			}
			UpdateStateParameters();
		}

		protected virtual void LoadExpansionModel(IExpansionFeatureDatasource datasource)
		{
			ExpansionModel = new ExpansionModel(ExpansionMessage, datasource);
		}

		void Update()
		{
			if (ExpansionModel != null)
			{
				UpdateStateParameters();
			}
		}

		void OnDestroy()
		{
			if (ExpansionModel != null)
			{
				ExpansionModel.CleanUp();
			}
		}

		void UpdateStateParameters()
		{
			_animator.SetBool("ExpansionStarted", ExpansionModel.IsStarted);
			_animator.SetBool("ExpansionMature", IsExpansionTimerFinished);
		}

		public bool IsExpanding()
		{
			return ExpansionModel.IsExpanding;
		}

		protected bool IsCurrentState(int fullPathHash)
		{
			return _animator.GetCurrentAnimatorStateInfo(0).fullPathHash == fullPathHash;
		}

		/// <summary>
		/// Starts the expansion when its model allows it and tells the listener. False when it
		/// could not start.
		/// </summary>
		public bool StartExpansion()
		{
			if (!ExpansionModel.CanStartUserExpansion())
			{
				return false;
			}
			ExpansionModel.StartUserExpansion();
			_listener.StartUserExpansion(_expansionId);
			UpdateStateParameters();
			return true;
		}

		/// <summary>
		/// Ends the building time at once for gems. False when not expanding or not affordable.
		/// </summary>
		public virtual bool ExpansionFertilize()
		{
			bool fertilized = ExpansionModel.Fertilize();
			if (fertilized)
			{
				UpdateStateParameters();
			}
			return fertilized;
		}

		public void FinishExpansionTimer()
		{
			ExpansionModel.FinishExpansionTimer();
			UpdateStateParameters();
		}
	}
}

/*
 * Clears the current selection and puts a BouncingArrowBehaviour on a transform's game object. The
 * arrow is set up with the duration, dismiss-on-touch flag, direction and offset given at
 * construction. Undo destroys that component, and Stop does nothing.
 */
namespace Belsavel.Actions
{
	using Belsavel.InputHandling;
	using Belsavel.CellBoard;
	using Belsavel.Core;
	using UnityEngine;

	public class GameActionHighlightTransform : IGameAction
	{
		// State (this is mutable)
		private Transform _transform;
		private float _bounceDuration;
		private bool _dismissOnAnyTouch;
		private Direction _direction;
		private Vector3 _offset;

		/// <summary>
		/// Only Execute sets this. Undo checks it for null, so Undo before Execute, or a second
		/// Undo, does nothing.
		/// </summary>
		private BouncingArrowBehaviour _bouncingArrowBehaviour;

		public GameActionHighlightTransform (Transform transform, bool dissmissOnAnyTouch = true, float duration = 0.0f, Direction direction = Direction.Down, Vector3 offset = default(Vector3))
		{
			this._transform = transform;
			this._bounceDuration = duration;
			this._dismissOnAnyTouch = dissmissOnAnyTouch;
			this._direction = direction;
			this._offset = offset;
		}
		
		public void Execute()
		{
			// With a null transform no arrow is made, so _bouncingArrowBehaviour stays null and
			// Undo is also a no-op.
			if( this._transform == null ) {
				return;
			}
			
			Singleton<SelectionManager>.Instance.Deselect();

			this._bouncingArrowBehaviour = this._transform.gameObject.GetOrAddComponent<BouncingArrowBehaviour> ();

			this._bouncingArrowBehaviour.AutomaticDismissDuration = this._bounceDuration;
			this._bouncingArrowBehaviour.DismissOnAnyTouch = this._dismissOnAnyTouch;
			this._bouncingArrowBehaviour.Direction = this._direction;
			this._bouncingArrowBehaviour.Offset = this._offset;
			
		}
		
		public void Stop()
		{
		}

		public void Undo()
		{
			if( this._bouncingArrowBehaviour != null) {
				GameObject.Destroy (this._bouncingArrowBehaviour);
				this._bouncingArrowBehaviour = null;
			}
		}

	}
}

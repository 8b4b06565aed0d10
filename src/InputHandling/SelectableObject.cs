/*
 * Turns pointer events on a collider into selection requests. A shared TouchCoordinator allows
 * only one press at a time, a release without a drag selects this object, and starting to drag an
 * unselected object clears the current selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Belsavel.InputHandling
{
	[RequireComponent(typeof(Collider))]
	public class SelectableObject : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IPointerUpHandler
	{
		/// <summary>
		/// The field is static, so every SelectableObject shares one coordinator and only one of
		/// them can hold a press at a time.
		/// </summary>
		private static TouchCoordinator _touchCoordinator = new TouchCoordinator();

		public void OnPointerDown(PointerEventData eventData)
		{
			if(!_touchCoordinator.IsTouchDownAllowed(gameObject))
			{
				return;
			}

			_touchCoordinator.OnTouchDown(gameObject);
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			// Dragging an object that is not selected drops the current selection. Dragging the
			// selected object keeps it.
			if(!SelectionManager.Instance.IsSelected(gameObject))
			{
				SelectionManager.Instance.Deselect();
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if(!_touchCoordinator.IsTouchUpAllowed(gameObject))
			{
				return;
			}

			_touchCoordinator.OnTouchUp(gameObject);

			// The coordinator is released before this check, so a drag still frees it but never
			// selects anything.
			if(eventData.dragging)
			{
				return;
			}

			SelectionManager.Instance.SelectObject(gameObject);
		}
	}
}

/*
 * Turns pointer events on a collider into tap messages: started, hold started, hold ended and
 * ended. A press allowed by the shared coordinator sends the start message and starts a coroutine
 * that raises the hold message once the delay has passed. Release or the start of a drag stops
 * that coroutine. The end message is sent only if the release is still over this collider and no
 * drag happened. Messages go to the listener, or to this object, by SendMessage.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

namespace Belsavel.InputHandling
{
	[RequireComponent(typeof(Collider))]
	public class TappableObject : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IPointerUpHandler
	{
		/// <summary>
		/// Prepended to every message name, so the prefix "Menu" turns the first message into
		/// "MenuOnObjectTapped".
		/// </summary>
		public static string tapEventPrefix = string.Empty;
		/// <summary>
		/// Static, so it silences messages from every TappableObject. The coordinator still records
		/// their presses.
		/// </summary>
		public static bool disabled = false;

		/// <summary>
		/// One coordinator is shared by every TappableObject, separate from the one used by
		/// SelectableObject.
		/// </summary>
		private static TouchCoordinator _touchCoordinator = new TouchCoordinator();

		public GameObject listener;
		public long milisecondsBeforeHoldTriggers = 150;
		public bool IsHolding { get; private set; }

		private IEnumerator UpdateHold(float tapStartTime)
		{
			while(IsHolding == false)
			{
				// The setting is in milliseconds and Time.time is in seconds. The default 150
				// becomes 0.15 s, and hold starts on the first frame after that much time.
				if(Time.time - tapStartTime > milisecondsBeforeHoldTriggers * 0.001f)
				{
					IsHolding = true;
					HandleTapHoldStarted();
				}

				yield return null;
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			if(!_touchCoordinator.IsTouchDownAllowed(gameObject))
			{
				return;
			}
			// The tap-start message is sent before the hold tracking is reset, so a receiver
			// reading IsHolding here still sees the previous value.
			HandleTapStarted();
			IsHolding = false;
			StartCoroutine( UpdateHold(Time.time) );

			_touchCoordinator.OnTouchDown(gameObject);
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			// Stopping the coroutine means a drag never turns into a hold. A hold that has already
			// started is still ended on release.
			StopAllCoroutines();
		}

		public void OnDrag(PointerEventData eventData)
		{
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			// The coroutine is stopped before the coordinator check, so a release that is refused
			// still stops hold tracking.
			StopAllCoroutines();

			if(!_touchCoordinator.IsTouchUpAllowed(gameObject))
			{
				return;
			}

			if(IsHolding)
			{
				HandleTapHoldEnded();
			}

			// A press that slides off the collider and is released elsewhere does not count as a
			// tap.
			if(IsTouchInsideObject(eventData.pressEventCamera, eventData.position) && !eventData.dragging)
			{
				HandleTapEnded();
			}

			IsHolding = false;

			_touchCoordinator.OnTouchUp(gameObject);
		}

		private bool IsTouchInsideObject(Camera eventCamera, Vector2 pointerPosition)
		{
			Ray ray = eventCamera.ScreenPointToRay(new Vector3(pointerPosition.x, pointerPosition.y));
			RaycastHit[] hits = Physics.RaycastAll(ray);
			foreach (var hit in hits)
			{
				// Only a hit on this object's own collider counts. Colliders on child objects do
				// not match.
				if(hit.collider.gameObject == gameObject)
				{
					return true;
				}
			}
			return false;
		}

		protected virtual void HandleTapStarted()
		{
			if(!enabled || TappableObject.disabled)
			{
				return;
			}

			var target = listener ?? gameObject;
			target.SendMessage(TappableObject.tapEventPrefix + "OnObjectTapped", this, SendMessageOptions.DontRequireReceiver);
		}

		protected virtual void HandleTapHoldStarted()
		{
			if(!enabled || TappableObject.disabled)
			{
				return;
			}

			var target = listener ?? gameObject;
			target.SendMessage(TappableObject.tapEventPrefix + "OnObjectTapHoldStarted", this, SendMessageOptions.DontRequireReceiver);
		}

		protected virtual void HandleTapHoldEnded()
		{
			if(!enabled || TappableObject.disabled)
			{
				return;
			}

			var target = listener ?? gameObject;
			target.SendMessage(TappableObject.tapEventPrefix + "OnObjectTapHoldEnded", this, SendMessageOptions.DontRequireReceiver);
		}

		protected virtual void HandleTapEnded()
		{
			if(!enabled || TappableObject.disabled)
			{
				return;
			}

			var target = listener ?? gameObject;
			target.SendMessage(TappableObject.tapEventPrefix + "OnObjectTapEnded", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}

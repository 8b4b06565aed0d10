/*
 * A CTA whose loaded object can be tapped: the delegate is stored first, then applied to a
 * CTATapResponder when the object arrives, after it is parented here and given a TappableObject.
 */
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.InputHandling;

namespace Belsavel.Game
{
	public class CTATappableBehaviour : CTABehaviour
	{
		ICTATap _tapDelegate;

		public float tapDetectionSize = 0.4f;

		public void ShowTappableCTAForState(string stateName, Transform parent, ICTATap del) {
			
			_tapDelegate = del;
			
			ShowCTAForState(stateName);
		}
		
		public override void SetUpCTAGameObject(GameObject ctaObject) {
			base.SetUpCTAGameObject(ctaObject);
			
			_ctaObject = ctaObject;

			_ctaObject.GetOrAddComponent<TappableObject>();
			
			_ctaObject.transform.parent = transform;
			
			// The prefab must already carry a BoxCollider, since none is added here.
			BoxCollider boxCollider = _ctaObject.GetComponent<BoxCollider>();
			// A cube of side tapDetectionSize raised by the same amount; 0.4 gives a 0.4 cube
			// centred 0.4 above the pivot.
			boxCollider.size = Vector3.one * tapDetectionSize;
			boxCollider.center = Vector3.up * tapDetectionSize;
			CTATapResponder responder = ctaObject.GetOrAddComponent<CTATapResponder>();
			responder.OnTapDelegate = _tapDelegate;
		}
	}
}

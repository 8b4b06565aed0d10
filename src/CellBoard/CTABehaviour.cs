/*
 * Shows a call-to-action object for a named state by looking up a prefab name in CTAInfo and
 * loading it through a PrefabLoader added to this object. A static flag and two static events let
 * every instance hide or restore its CTA at once. While disabled, a requested state is remembered
 * but nothing is built, and enabling later builds it. The loader is removed when its callback
 * runs.
 */
using UnityEngine;
using System;
using Belsavel.Core;
using Belsavel.InputHandling;

namespace Belsavel.CellBoard {
	public class CTABehaviour : MonoBehaviour {
	
		protected GameObject _ctaObject;

		string _currentCTAState;
		string _prefabName;

		PrefabLoader _instantiator;

		/// <summary>
		/// Shared by every instance; changed only through DisableCTAs and EnableCTAs.
		/// </summary>
		static bool _disabled = false;

		static public event Action CTAsDisabled = delegate { };
		static public event Action CTAsEnabled = delegate { };

		static public void DisableCTAs() {
			_disabled = true;
			CTAsDisabled();
		}

		static public void EnableCTAs() {
			_disabled = false;
			CTAsEnabled();
		}

		void Awake() {
			CTAsEnabled += HandleCTAsEnabled;
			CTAsDisabled += HandleCTAsDisabled;
		}

		void OnDestroy() {
			CTAsEnabled -= HandleCTAsEnabled;
			CTAsDisabled -= HandleCTAsDisabled;
			Destroy(_ctaObject);
		}

		void HandleCTAsDisabled() {
			if(_ctaObject == null) return;

			_ctaObject.SetActive(false);
		}

		/// <summary>
		/// With no object yet, the remembered state is loaded instead.
		/// </summary>
		void HandleCTAsEnabled() {
			if(_ctaObject == null) {
				ShowCTAForState(_currentCTAState);
				return;
			}

			_ctaObject.SetActive(true);
		}

		public void ShowCTAForState(string stateName) {
			if(_disabled) {
				_currentCTAState = stateName;
				if(_ctaObject != null) {
					Destroy(_ctaObject);
					_ctaObject = null;
				}
				return;
			}

			if(!string.IsNullOrEmpty(_currentCTAState) && _ctaObject != null){
				Destroy(_ctaObject);
			}
			_currentCTAState = stateName;

			if( !string.IsNullOrEmpty(_currentCTAState) ) {
				_prefabName = Singleton<CTAInfo>.Instance.PrefabNameForState(_currentCTAState);
				// A state with no mapped prefab shows nothing, but the state is still remembered.
				if( _prefabName == null ) {
					// NO cta to load
					return;
				}
				ConstructGameObject();
			}
		}

		public virtual void SetUpCTAGameObject(GameObject ctaObject) {
			_ctaObject = ctaObject;
		}

		public void HideCTA() {
			_currentCTAState = null;
			_prefabName = null;
			Destroy(_ctaObject);
			_ctaObject = null;
		}
		void ConstructGameObject() {
			_instantiator = gameObject.GetOrAddComponent<PrefabLoader>();
			_instantiator.InstantiateObject(_prefabName, delegate(GameObject newObject) {
				// A load finishing while disabled is discarded and the state cleared.
				if(!_disabled) {
					SetUpCTAGameObject(newObject);
				} else {
					HideCTA();
					Destroy(newObject);
				}
				
				Destroy(_instantiator);
				_instantiator = null;
			});
		}

	}
}

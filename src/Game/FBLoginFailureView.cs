/*
 * Unity component for the login-failure dialog that forwards its close button to the controller
 * given in Configure.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game {
	public class FBLoginFailureView : MonoBehaviour, IConfigurable<FBLoginFailureViewController> {
		FBLoginFailureViewController _controller;
		
		public void Configure (FBLoginFailureViewController controller) {
			_controller = controller;
		}
		
		//UI Actions
		public void OnClosePressed() {
			this._controller.CloseDialog();
		}
	}
}

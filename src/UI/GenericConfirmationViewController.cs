using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
	/// <summary> 
	/// Confirmation Dialog for basic Yes/No Text Feedback.
	/// </summary>
	public class GenericConfirmationViewController
	{
		// Callbacks
		public Callback confirmPositive;
		/// <summary>
		/// Either callback may be left null; once shown, each one also carries dialog.Hide.
		/// </summary>
		public Callback confirmNegative;

		// Additional Settings
		public string dialogName;

		public static void Present(GenericConfirmationViewController controller)
		{
			controller.ShowView();
		}
		
		private void ShowView()
		{
			// dialogName must name a prefab that has a GenericConfirmationView on it, or view is
			// null and Configure throws.
			ViewManagerRegistry.MainViewManager.Create<Dialog>(dialogName, delegate(Dialog dialog)
			{
				GenericConfirmationView view = dialog.gameObject.GetComponent<GenericConfirmationView>();
				view.Configure(this);

				// Add Dismiss Behavior
				confirmNegative += dialog.Hide;
				// Hide is added after the caller's handlers, so those run first. Presenting the
				// same controller twice adds Hide twice.
				confirmPositive += dialog.Hide;

				// Android Back Key
				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
			
				// Show the Dialog
				dialog.Show();
			});
		}
	}
}

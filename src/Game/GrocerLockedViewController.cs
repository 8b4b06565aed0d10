/*
 * Exposes a ResourceShopBehaviour's locked-shop data as read-only properties and manages the
 * dialog's lifetime. Present queues ShowView with the presentation manager. ShowView creates the
 * dialog, hides the HUD, configures the view and subscribes to its events. OnViewDismiss reverses
 * each of those steps: it pops the presentation, removes the hidden HUD state and unsubscribes.
 */
using UnityEngine;



using Belsavel.UI;

using Belsavel.Game;





namespace Belsavel.Game {
	public class GrocerLockedViewController : IViewEventSubscriber, IViewDismissSubscriber {



		/// <summary>
		/// Null until ShowView's creation callback runs. OnCloseDialog relies on it.
		/// </summary>
		private GrocerLockedView _view;

		private ResourceShopBehaviour _behaviour;



		public GrocerLockedViewController(ResourceShopBehaviour behaviour)

		{	

			_behaviour = behaviour;

		}



		public string ItemName

		{

			get

			{

				return _behaviour.ItemName;

			}

		}



		public string GuideThumbnail

		{

			get

			{

				return _behaviour.GuideThumbnail;

			}

		}



		public string GuideName

		{

			get

			{

				return _behaviour.GuideName;

			}

		}



		public string GuideJobName

		{

			get

			{

				return _behaviour.GuideJobName;

			}

		}



		public string LockedMessageHeader

		{

			get

			{

				return _behaviour.LockedMessageHeader;

			}

		}



		public string LockedMessage

		{

			get

			{

				return _behaviour.LockedMessage;

			}

		}



		public int MinLevel

		{

			get

			{

				return _behaviour.MinLevel;

			}

		}



		public int MinExpansion

		{

			get

			{

				return _behaviour.MinExpansion;

			}

		}



		public int UserExpansionCount

		{

			get

			{

				return _behaviour.UserExpansionCount;

			}

		}



		public bool IsLevelRequirementMet

		{

			get

			{

				return _behaviour.IsLevelRequirementMet;

			}

		}



		public bool IsExpansionRequirementMet

		{

			get

			{

				return _behaviour.IsExpansionRequirementMet;

			}

		}



		public bool HasExpansionRequirement

		{

			get

			{

				// Only zero counts as "no expansion requirement"; any other value, negative
				// included, selects the combined panel in the view.
				return MinExpansion != 0;

			}

		}



		public static void Present(GrocerLockedViewController controller, ViewPresentation type)

		{

			// Only the ShowView delegate is queued. The dialog is created when the presentation
			// manager runs it, according to the presentation type.
			ViewPresentationManager.Instance.Push(controller.ShowView, type);

		}



		private void ShowView()

		{						

			ViewManagerRegistry.MainViewManager.Create<Dialog>("GrocerLockedDialog", delegate(Dialog dialog) {

				

				// Pushed here and removed in OnViewDismiss, which keeps the HUD stack balanced
				// across one show/dismiss cycle.
				HUDStack.Instance.Push(HUDStack.State.Hidden);



				_view = dialog.GetComponent<GrocerLockedView>();

				_view.Configure(this);



				dialog.SubscribeToViewEvents(this);

				dialog.Show();

			});

		}



		#region IViewEventSubscriber

		public void OnViewDismiss(GameObject view)

		{

			// The null checks let dismissal proceed even when either singleton is absent at that
			// moment.
			if (ViewPresentationManager.Instance != null) {

				ViewPresentationManager.Instance.Pop();

			}

			if (HUDStack.Instance != null) {

				HUDStack.Instance.Remove(HUDStack.State.Hidden);

			}

			// Unsubscribing here means a dialog reused later will not call back into this
			// controller.
			view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);

		}

		#endregion



		public void OnCloseDialog()
		{

			_view.GetComponent<Dialog>().Hide();

		}

	}
}

/*
 * Shows one mandatory notice: Present queues the dialog with the presentation manager, the queued
 * callback builds and configures it, and dismissal pops the queue and drops the notice.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.DisplayNotice;
using Belsavel.DisplayNotice.UI;

namespace Belsavel.DisplayNotice {
  public class MandatoryNoticeViewController : INoticeViewController, IViewEventSubscriber, IViewDismissSubscriber {
    MandatoryNoticeMessage _notice;

    public void SetNoticeMessage(INoticeMessage inputMessage) {
      // Any other notice type leaves _notice null.
      _notice = inputMessage as MandatoryNoticeMessage;
    }

    public void Present(ViewPresentation type) {
      ViewPresentationManager.Instance.Push(ShowView, type);
    }

    private void ShowView() {
      ViewManagerRegistry.MainViewManager.Create<Dialog>("MandatoryNoticeDialog", delegate(Dialog dialog) {
        MandatoryNoticeView view = dialog.GetComponent<MandatoryNoticeView>();
        view.Configure(new MandatoryNoticeViewConfig {
          controller = this,
          message = _notice
        });
        // Subscribes this controller to the dialog's view events, which is how OnViewDismiss gets
        // called.
        dialog.SubscribeToViewEvents(this);
        dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
        dialog.Show();
      });
    }

    public void OnViewDismiss(GameObject view) {
      // Guarded in case the presentation manager instance is gone.
      if(ViewPresentationManager.Instance != null) {
        ViewPresentationManager.Instance.Pop();
      }
      _notice = null;
      view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
    }
  }
}

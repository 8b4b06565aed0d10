/*
 * Shows the rate-this-game dialog through the presentation queue and handles its button:
 * RateThisGame opens the notice's url and hides the dialog, and dismissal pops the queue and
 * clears the notice.
 */
using UnityEngine;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.DisplayNotice;
using Belsavel.DisplayNotice.UI;

namespace Belsavel.DisplayNotice {
  public class RateThisGameNoticeViewController : INoticeViewController, IViewEventSubscriber, IViewDismissSubscriber {
    /// <summary>
    /// Kept from the creation callback so RateThisGame can hide the dialog later.
    /// </summary>
    Dialog _dialog;
    RateThisGameNoticeMessage _notice;

    public void SetNoticeMessage(INoticeMessage inputMessage) {
      _notice = inputMessage as RateThisGameNoticeMessage;
    }

    public void Present(ViewPresentation type) {
      ViewPresentationManager.Instance.Push(ShowView, type);
    }

    private void ShowView() {
      ViewManagerRegistry.MainViewManager.Create<Dialog>("RateThisGameDialog", delegate(Dialog dialog) {
        _dialog = dialog;
        RateThisGameNoticeView view = _dialog.gameObject.GetComponent<RateThisGameNoticeView>();
        view.Configure(new RateThisGameNoticeViewConfig {
          controller = this,
          message = _notice
        });
        _dialog.SubscribeToViewEvents(this);
        _dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
        _dialog.Show();
      });
    }

    public void RateThisGame() {
      // A null or empty url skips opening a page; the dialog is hidden either way.
      if(!string.IsNullOrEmpty(_notice.url)) {
        Application.OpenURL(_notice.url);
      }
      _dialog.Hide();
    }

    public void OnViewDismiss(GameObject view)
    {
      // Guarded in case the presentation manager instance is gone.
      if(ViewPresentationManager.Instance != null) {
        ViewPresentationManager.Instance.Pop();
      }
      _notice = null;
      view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
    }
  }
}

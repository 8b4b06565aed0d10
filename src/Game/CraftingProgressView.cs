/*
 * Shows the progress of a craft running on a cooking cell. Configure fills the name and images
 * from the controller and starts a countdown whose tick callback refreshes the progress bar and
 * both buttons. Taps are forwarded to the controller, and dismissal drops the controller
 * reference. The view requires an existing ViewShowHideHelper to receive the dismiss event.
 */
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
  public class CraftingProgressView : MonoBehaviour, IConfigurable<CraftingProgressViewController>, IViewEventSubscriber, IViewDismissSubscriber
  {
    [SerializeField] private FontController _itemName;
    [SerializeField] private Image _itemImage;
    [SerializeField] private Image _itemBackgroundImage;
    [SerializeField] private Button _quickServeButton;
    [SerializeField] private Button _speedUpButton;
    [SerializeField] private FontController _quickServeButtonText;
    [SerializeField] private FontController _speedUpButtonText;
    [SerializeField] private Slider _progressBar;
    [SerializeField] private CountdownLabel _progressTimer;
    
    private CraftingProgressViewController _controller;
  
    void Awake()
    {
      // GetRequiredComponent expects the helper to be present already, unlike adding it when
      // missing.
      this.GetRequiredComponent<ViewShowHideHelper>().Subscribe(this);
    }

    void OnDestroy()
    {
      this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe(this);
    }
  
    public void Configure(CraftingProgressViewController controller)
    {
      _controller = controller;
      _itemName.text = controller.itemName;
      _itemImage.AsyncLoadSprite(controller.itemImageName);
      _itemBackgroundImage.AsyncLoadSprite(controller.itemBackgroundImageName);
      // UpdateTimeDependentUI is the countdown's callback, so the bar and buttons refresh as the
      // remaining time changes.
      _progressTimer.SetupCountdown (_controller.timeLeft,UpdateTimeDependentUI);
      // Called once directly, so the bar and buttons are correct before the first countdown tick.
      UpdateTimeDependentUI ();
    }

    #region IViewDismissSubscriber implementation
    public void OnViewDismiss(GameObject view)
    {
      // After dismissal the taps and updates have no controller to read.
      _controller = null;
    }
    #endregion

    public void OnQuickServeTapped()
    {
      _controller.OnQuickServeTapped();
    }
  
    public void OnSpeedUpTapped()
    {
      _controller.OnSpeedUpTapped();
    }

    /// <summary>
    /// The timeLeft argument is not read; its default lets Configure call the method without one.
    /// </summary>
    private void UpdateTimeDependentUI(long timeLeft = 0)
    {
      UpdateProgressBar();
      UpdateQuickServeButton();
      UpdateSpeedUpButton();
    }

    private void UpdateQuickServeButton()
    {
      _quickServeButton.enabled = _controller.QuickServeEnabled;

      // The label text is set only when the button is both enabled and active in the hierarchy.
      if (_quickServeButton.isActiveAndEnabled)
      {
        _quickServeButtonText.text = _controller.QuickServeValue.ToString();
      }
    }

    private void UpdateSpeedUpButton()
    {
      _speedUpButton.enabled = _controller.SpeedUpEnabled;
      // Unlike quick serve, the speed-up label is updated whether or not the button is enabled.
      _speedUpButtonText.text = _controller.SpeedUpValue.ToString();
    }

    private void UpdateProgressBar()
    {
      // Progress is elapsed over total time, for example 30 of 120 gives 0.25.
      _progressBar.value = _controller.GetProgress();
    }
  }
}

/*
 * Turns a CookingCellBehaviour into the values CraftingProgressView displays. The cell is supplied
 * through Configure, and every property reads the cell live, so the view sees current times on
 * each countdown tick. Present reuses or creates the "CookingProgressSlider" view on the HUD view
 * manager. Dismiss can arrive before that creation callback, so a flag makes the callback hide the
 * view right after showing it. The dismiss event unsubscribes and drops the view reference.
 */
using Belsavel.Actions;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Crafting;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
  public class CraftingProgressViewController : IContextualCellViewController, IConfigurable<MonoBehaviour>, IViewEventSubscriber, IViewDismissSubscriber
  {

  
    #region constructors
    
    public CraftingProgressViewController() {}
    
    #endregion
  
    #region public properties
    
    public string itemName
    { 
      get 
      {
        // Looks up the cell's secondary item and falls back to an empty string when the list has
        // no such item.
        AppItemMessage item = Singleton<AppItemList>.Instance.LoadById(_cookingCellBehaviour.SecondaryItemId);
        if (item == null) {
          return string.Empty;
        }
        return item.BaseItem.name;
      } 
    }
    
    public string itemImageName
    { 
      get 
      {
        AppItemMessage item = Singleton<AppItemList>.Instance.LoadById(_cookingCellBehaviour.SecondaryItemId);
        if (item == null) {
          return string.Empty;
        }
        return item.CellBoardItem.thumbnail; 
      } 
    }
    
    public string itemBackgroundImageName
    { 
      get { return string.Empty; } 
    }
    
    public long progressTime
    {
      get { return _cookingCellBehaviour.CraftTimeElapsed; } 
    }

    public long totalTime
    {
      get { return _cookingCellBehaviour.CraftMaturity; } 
    }
    
    public long timeLeft
    {
      get { return _cookingCellBehaviour.CraftTimeRemaining; } 
    }
    
    public int QuickServeValue
    {
      // Quick serve and speed up both show the cell's fertilize cost.
      get { return _cookingCellBehaviour.FertilizeCost; }
    }
    
    public int SpeedUpValue
    {
      get { return _cookingCellBehaviour.FertilizeCost; }
    }
    
    public bool QuickServeEnabled
    {
      get { return true; }
    }
    
    public bool SpeedUpEnabled
    {
      get { return true; }
    }
    
    #endregion
    
    #region public methods
  
    public float GetProgress()
    {
      // Both times are cast to float, so the ratio is fractional rather than truncated integer
      // division, for example 45 of 180 gives 0.25.
      return (float)progressTime / (float)totalTime;
    }
    
    public void OnQuickServeTapped()
    {
      Debug.Log("Quick Served!");
    }
    
    public void OnSpeedUpTapped()
    {
      // Passes the request to the cell's Fertilize, whose cost is what SpeedUpValue shows.
      if (_cookingCellBehaviour.Fertilize())
      {
      }
    }
  
    public void Present()
    {
      ShowView();
    }

    private void ShowView()
    {
      // The flag is reset before the request, so only a Dismiss made after this call hides the new
      // view.
      _shouldDismiss = false;
      ViewManagerRegistry.NamedViewManager("HUDViewManager").ReuseOrCreate<ReusableView>(
        "CookingProgressSlider",
        (reusableView) => 
          {
            _reusableSliderView = reusableView;
            var sliderView = reusableView.GetComponent<CraftingProgressView>();
            sliderView.Configure(this);
            reusableView.SubscribeToViewEvents(this);
            reusableView.Show();
            // Covers a Dismiss that came while the view was still being created, when
            // _reusableSliderView was null and nothing could be hidden.
            if (_shouldDismiss)
            {
              _reusableSliderView.Hide();
            }
          }
      );
    }

    public void Dismiss()
    {
      _shouldDismiss = true;
      if (_reusableSliderView != null)
      {
        _reusableSliderView.Hide();
      }
    }
    #endregion

    #region IConfigurable implementation

    public void Configure (MonoBehaviour data)
    {
      // The cast throws an InvalidCastException for any other MonoBehaviour, and every property
      // depends on this field being set first.
      _cookingCellBehaviour = (CookingCellBehaviour)data;
    }

    #endregion

    #region IViewDismissSubscriber implementation

    public void OnViewDismiss (GameObject view)
    {
      // The subscription is removed and the reference is cleared, so a later Dismiss does not hide
      // a view that may be reused elsewhere.
      if (_reusableSliderView != null)
      {
        _reusableSliderView.UnsubscribeToViewEvents (this);
        _reusableSliderView = null;
      }
    }

    #endregion

    private CookingCellBehaviour _cookingCellBehaviour; 
    private ReusableView _reusableSliderView;
    private bool _shouldDismiss;
  }
}

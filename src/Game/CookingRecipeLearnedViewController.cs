/*
 * Drives the dialog that announces a recipe learned from a craft. The constructor resolves the
 * recipe through DiscoveryManager, so a discovery craft maps to the recipe it teaches. Present
 * only pushes the dialog when that lookup succeeded. Showing the dialog hides the HUD, configures
 * the view and subscribes to its events, and dismissal undoes these steps.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game {
  public class CookingRecipeLearnedViewController : IViewEventSubscriber, IViewDismissSubscriber {
    CookingRecipeLearnedView _view;
    protected AppCraftMessage _craftMessage;
    
    /// <summary>
    /// Null when the craft id is unknown or the taught recipe is missing; the properties below
    /// assume it is not null.
    /// </summary>
    public CookingRecipeLearnedViewController(int craftId) {
      _craftMessage = DiscoveryManager.Instance.CraftLearnedByDiscovery(craftId);
    }
    
    /// <summary>
    /// Also assumes the recipe has a product item.
    /// </summary>
    public string RecipeImage {
      get {
        return _craftMessage.ProductItemMessage.CellBoardItem.thumbnail;
      }
    }
    
    public string RecipeName {
      get {
        return _craftMessage.Name;
      }
    }
    
    public int RecipeIncome {
      get{ 
        return _craftMessage.Income;
      }
    }
    
    public int RecipeQuantity {
      get{
        return _craftMessage.Yield;
      }
    }
    
    public int RecipeTime {
      get{
        return _craftMessage.Maturity;
      }
    }
    
    public int RecipeExp {
      get {
        return _craftMessage.BaseCraft.product.xp;
      }
    }
    
    /// <summary>
    /// An unresolved recipe pushes nothing, so no empty dialog is ever shown.
    /// </summary>
    public static void Present( CookingRecipeLearnedViewController controller, ViewPresentation type ) {
      if (controller._craftMessage != null) {
        ViewPresentationManager.Instance.Push( () => controller.ShowView(), type );
      }
    }
    
    void ShowView() {
      ViewManagerRegistry.MainViewManager.Create
        <Dialog>("CookingRecipeLearnedDialog", dialog => {
          HUDStack.Instance.Push( HUDStack.State.Hidden );
          _view = dialog.GetComponent<CookingRecipeLearnedView>();
          _view.Configure( this );
          dialog.SubscribeToViewEvents( this );
          dialog.Show();
        }
      );
    }
    
    #region IViewDismissSubscriber
    /// <summary>
    /// Pop and Remove balance the presentation push and the HUD state push made when the dialog was
    /// shown.
    /// </summary>
    public void OnViewDismiss(GameObject view) {
      if (ViewPresentationManager.Instance != null) {
        ViewPresentationManager.Instance.Pop();
      }
      
      if (HUDStack.Instance != null) {
        HUDStack.Instance.Remove( HUDStack.State.Hidden );
      }
      
      Dialog dialog = view.GetComponent<Dialog>();
      dialog.UnsubscribeToViewEvents( this );
    }
    #endregion
    
    #region API
    /// <summary>
    /// Requires the creation callback in ShowView to have set _view.
    /// </summary>
    public void CloseDialog() {
      _view.GetComponent<Dialog>().Hide();
    }
    #endregion
  }
}

/*
 * Feeds a list of cooking crafts into a CookingCollectionView and passes row events to the owning
 * CookingViewController. Present configures the view, which then pulls the row count, the
 * fixed-size CookingRecipeCell rows and each row's data from this object. Each row is set up with
 * this controller and its craft. A tapped row's index goes to CookingViewController.OnCraftTapped,
 * which also holds the selected index.
 */
using System.Collections.Generic;
using UnityEngine;

using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game {
  public class CookingCollectionViewController : ICollectionElementDataProvider<AppCraftMessage>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider {
    public CookingCollectionView collectionView;
    public List<AppCraftMessage> craftList;
    public CookingViewController cookingViewController;

    /// <summary>
    /// The list is kept by reference, so changes made to it show up on the next Refresh.
    /// </summary>
    public CookingCollectionViewController ( CookingCollectionView inView, List<AppCraftMessage> inCraftList, CookingViewController inController ) {
      collectionView     = inView;
      craftList          = inCraftList;
      cookingViewController   = inController;
    }

    public static void Present( CookingCollectionViewController controller ) {
      controller.ShowView();
    }

    void ShowView() {
      collectionView.Configure( this );
    }

    void Dismiss() {
    }

    public void Refresh(bool animated = true) {
      collectionView.Refresh(animated);
    }

    /// <summary>
    /// Uses an animated refresh, so the view scrolls back to the selected row once layout
    /// completes.
    /// </summary>
    public void HandleOnGrocerClosed() {
      collectionView.Refresh();
    }

    #region ICollectionElementDataProvider<AppCraftMessage> implementation

    public int SelectedCraftIndex {
      get {
        return cookingViewController.SelectedCraftIndex;
      }
    }

    #endregion

    #region ICollectionElementCallbackSubscriber implementation
    public void OnElementSelected(int index) {
      cookingViewController.OnCraftTapped(index);
    }

    /// <summary>
    /// Expects the element to be a CookingRowView; any other type leaves rowView null, and the
    /// Configure call then throws.
    /// </summary>
    public void OnSetupElement(ICollectionViewElement element) {
      CookingRowView rowView = element as CookingRowView;

      rowView.Configure(new CookingRowViewConfig {
        controller = this, 
        craftMessage = GetElementData(element.Index)
      });
    }

    public void OnCleanupElement(ICollectionViewElement element) {
      CookingRowView rowView = element as CookingRowView;
      rowView.Cleanup();
    }
    #endregion

    #region ICollectionViewDataProvider
    /// <summary>
    /// A null list gives zero rows instead of throwing.
    /// </summary>
    public int GetElementsCount() {
      if (craftList == null) return 0;
      return craftList.Count;
    }

    public string GetElementName(int index) {
      return "CookingRecipeCell";
    }

    public string GetStandinName(int index) {
      return "----------";
    }

    /// <summary>
    /// Every row has the same fixed size of 350 by 110, and both flexible sizes are 0, so rows
    /// never grow.
    /// </summary>
    public Size GetElementSize(int index) {
      return new Size(350f, 110f);
    }

    public Size GetElementMinSize(int index) {
      return new Size(350f, 110f);
    }

    public int GetElementFlexibleWidth(int index) {
      return 0;
    }

    public int GetElementFlexibleHeight(int index) {
      return 0;
    }
    #endregion

    #region ICollectionElementDataProvider<AppCraftMessage> implementation
    /// <summary>
    /// An index past the end of the list, or any index when there is no list, gives null.
    /// </summary>
    public AppCraftMessage GetElementData(int index) {
      if (craftList == null || index >= craftList.Count) return null;
      return craftList[index];
    }
    #endregion
  }
}

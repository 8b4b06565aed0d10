/*
 * Manages one ingredient cell for a craft part, creating it under a parent object and filling it
 * from live data. Present asks PrefabLoader to instantiate the cell, and the load callback caches
 * the view and runs the first Refresh. Each Refresh reads the owned quantity from board storage,
 * the needed quantity from the part and the thumbnail from the item list, so calling it again
 * updates the counts.
 */
using System;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Crafting;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game {
  public class CookingIngredientViewController : IPoolableViewController {
    GameObject _parentObject;
    Belsavel.Crafting.CraftPartMessage _partMessage;
    CookingIngredientView _view = null;
    
	  public CookingIngredientViewController(GameObject inParent, 
	  	Belsavel.Crafting.CraftPartMessage inPartMessage) {
    _parentObject = inParent;
    _partMessage = inPartMessage;
    }

    /// <summary>
    /// Replacing the part does not redraw the cell; call Refresh afterwards.
    /// </summary>
    public CraftPartMessage Part {
      get {
        return _partMessage;
      }
      set {
        _partMessage = value;
      }
    }

    public void Present() {
			ShowView();
    }

    void ShowView() {
      PrefabLoader.InstantiateOnObject(_parentObject, "CookingIngredientCell", OnViewInitialized);
    }

    /// <summary>
    /// Requires the view to exist: before OnViewInitialized has run, or after Dismiss, _view is
    /// null and this throws.
    /// </summary>
    public void Refresh() {
      _view.Configure(new CookingIngredientViewConfig() {
        quantityNeeded = this.QuantityNeeded,
        quantityOwned = this.QuantityOwned,
        imageName = this.Thumbnail
      });
    }

    /// <summary>
    /// Does nothing when there is no view, so it can be called more than once.
    /// </summary>
    public void Dismiss() {
      if (_view != null) {
        UnityEngine.Object.Destroy(_view.gameObject);
        _view = null;
      }
    }

    #region Properties
    public int QuantityOwned {
      get {
        return BoardStorageManager.Instance.GetCurrentSpaceUsedByItem(_partMessage.itemId);
      }
    }

    public int QuantityNeeded {
      get {
        return _partMessage.quantity;
      }
    }

    public string Thumbnail {
      get {
        return AppItemList.Instance[_partMessage.itemId].CellBoardItem.thumbnail;
      }
    }
    #endregion

    #region Callbacks
    void OnViewInitialized(GameObject obj) {
      _view = obj.GetComponent<CookingIngredientView>();
      Refresh();
    }
    #endregion
  }
}

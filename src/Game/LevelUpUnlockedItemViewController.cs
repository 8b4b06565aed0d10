/*
 * Drives one reward cell of the level-up dialog. The constructor shows or hides the cell's parent
 * object depending on whether an item was given. Present loads the cell prefab onto that object
 * only for a real item. When loading finishes, ReloadData pushes the item's name, thumbnail, store
 * flag and id into the view. Buy presses come back from the view and are handed to the parent
 * LevelUpViewController.
 */
using Belsavel.UI;
using UnityEngine;
using Belsavel.Core;


namespace Belsavel.Game
{
    public class LevelUpUnlockedItemViewController
    {
        LevelUpViewController _parentController;
        GameObject _parentObject;
        AppItemMessage _item;
        LevelUpUnlockedItemView _view;

        public LevelUpUnlockedItemViewController(LevelUpViewController inController,GameObject inObject,AppItemMessage inItem)
        {
            (this)._parentController = inController;
            (this)._parentObject = inObject;
            (this)._item = inItem;
            
            // An empty slot with a null item hides its parent at once, and ShowView then skips
            // loading it.
            ShowParent(_item != null);
        }
        
        public static void Present(LevelUpUnlockedItemViewController controller)
        {
            controller.ShowView();
        }
        
        void ShowView()
        {
            if (_item != null)
            {
                // Loading completes in the callback, and _view is set only there, so ReloadData
                // can run only after that point.
                PrefabLoader.InstantiateOnObject(_parentObject, "LevelUpUnlockedItemCell",
                    delegate(GameObject obj) {
                        _view = obj.GetComponent< LevelUpUnlockedItemView>();
                        ReloadData();
                    }        
                );
            }
            
        }
        
        void Dismiss()
        {
            // nothing here, just close
        }

        //////////////////////////////////////////////////////////////////////////
        // Exoskeleton

        public string GetName()
        {
            return _item.BaseItem.name;
        }
        
        public string GetThumbnail()
        {
            return _item.CellBoardItem.thumbnail;
        }
        
        public bool GetBuyable()
        {
            return _item.IsStoreItem;
        }

        public int GetItemId()
        {
            return _item.BaseItem.itemId;
        }
        
        //////////////////////////////////////////////////////////////////////////
        // Model refresh
        
        public void ReloadData()
        {
            // On the ShowView path this runs only for a non-null item, so isHidden is false there
            // and the getters can dereference _item.
            _view.Configure(new LevelUpUnlockedItemViewConfig
            {
                imageName = GetThumbnail(),
                buyIsShown = GetBuyable(),
                itemName = GetName(),
                itemId = GetItemId(),
                isHidden = _item == null,
                controller = this
            });
        }
        
        public void ShowParent(bool show)
        {
            _parentObject.SetActive(show);
        }
        
        //////////////////////////////////////////////////////////////////////////
        // Event Handlers

        public void OnBuyButtonPressed(int itemId)
        {
            // The parent dialog decides what a purchase does; only the item id is passed up.
            _parentController.NavigateToItemInMarket(itemId);
        }
        
    }
}

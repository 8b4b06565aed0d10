/*
 * Presents the level-up dialog and supplies its data. Present queues ShowView with the view
 * presentation manager. ShowView creates "LevelUpDialog", hides the HUD, configures LevelUpView
 * and subscribes for dismissal. OnViewDismiss pops the presentation queue and removes the HUD
 * state. Rewards are the items unlocked at the user's current level; they are picked into a fixed
 * number of cells by category priority, with one LevelUpUnlockedItemViewController per cell.
 */
using Belsavel.UI;
using Belsavel.Core;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Belsavel.Game
{
    public class LevelUpViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
        LevelUpView _levelUpView;

        public static void Present(LevelUpViewController controller, ViewPresentation type)
        {
            // Tell the presenter to push the request to create contoller
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        void ShowView()
        {
            // Create your own dialog and pass this "LevelUpViewController" as delegate
            ViewManagerExtensions.Create<Dialog>(ViewManagerRegistry.MainViewManager, "LevelUpDialog", delegate(Dialog dialog)
            {
                // Pushes a Hidden HUD state that OnViewDismiss removes, so each shown dialog pairs
                // one push with one removal.
                Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);

                _levelUpView = dialog.GetComponent<LevelUpView>();
                _levelUpView.Configure(this);

                // Subscribe to event handlers when closeing
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        /// <summary>
        /// The null checks let dismissal still unsubscribe when either singleton instance is
        /// absent.
        /// </summary>
        public void OnViewDismiss(GameObject view)
        {
            // Tell the presenter to free the resource
            if(ViewPresentationManager.Instance != null)
            {
                ViewPresentationManager.Instance.Pop();
            }

            if(Singleton<HUDStack>.Instance != null)
            {
                Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
            }

            // unsubsribe
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }

        public bool GetLevelHasRewards()
        {
            // Rebuilds the full reward set on every call; true when at least one item unlocks at
            // the current level.
            return GetLevelRewards().Count > 0;
        }
        
        HashSet<AppItemMessage> GetLevelRewards()
        {
            return Singleton<AppItemList>.Instance.GetItemsUnlockedForLevel(Singleton<UserInfo>.Instance.Level);
        }
        
        /// <summary>
        /// Fills min(maxItems, available) slots. func_i is never reset, so a category that matched
        /// stays first for the next slot, and one that ran dry is not tried again. When no category
        /// matches, any non-customer item is taken. Example: {grocer, appliance}, set {grocer A,
        /// grocer B, non-customer recipe C}, maxItems 4: length 3, slots get A, B, then C through
        /// the fallback.
        /// </summary>
        AppItemMessage[] GetSortedLevelRewards(Func<AppItemMessage, bool> []functionList, int maxItems = 4)
        {
            HashSet<AppItemMessage> set = GetLevelRewards();
            AppItemMessage[] itemList = new AppItemMessage[Math.Min(maxItems, set.Count)];

            var func_i = 0;
            for (var i = 0; i < itemList.Length; i++)
            {
                for (; func_i < functionList.Length; func_i++)
                {
                    itemList[i] = FindAndRemoveItem(set, functionList[func_i]);
                    if (itemList[i] != null)
                    {
                        break;
                    }
                }
                // No high priority items, so take whatever comes first in the set...
                if (itemList[i] == null)
                {
                    itemList[i] = FindAndRemoveItem(set, ItemIsValidForLevelup);
                }
                // Nothing left, so bail out while some of the array is null
                if (itemList[i] == null)
                {
                    // Remaining entries stay null; PresentUnlockedItemViewControllers passes them
                    // on, and null items hide their cells.
                    break;
                }
            }
            return itemList;
        }
        
        private bool ItemIsValidForLevelup(AppItemMessage item)
        {
            return item.IsCustomer == false;
        }
        
        AppItemMessage FindAndRemoveItem(HashSet<AppItemMessage> set, Func<AppItemMessage, bool> test)
        {
            // Takes the first match in HashSet enumeration order, which has no defined ordering,
            // so among several matching items any one may be chosen.
            AppItemMessage found = null;
            foreach (AppItemMessage item in set)
            {
                if (test(item))
                {
                    found = item;
                    break;
                }
            }
            if (found != null)
            {
                set.Remove(found);
            }
            return found;
        }
        
        public void PresentUnlockedItemViewControllers(List<GameObject> itemViews)
        {
            // Priority order: grocer items, then appliances, recipes and ingredients.
            var itemOrderFunctions = new Func<AppItemMessage, bool>[] {
                (item => {return item.IsGrocerItem;}),
                (item => {return item.IsAppliance;}),
                (item => {return item.IsRecipe;}),
                (item => {return item.IsIngredient;})
            };
            // The number of cells caps how many rewards are picked.
            var itemList = GetSortedLevelRewards(itemOrderFunctions, itemViews.Count);
            for (var i = 0; i < itemViews.Count; i++)
            {
                AppItemMessage currentItem = null;
                // Cells beyond the picked list get a null item, which hides them.
                if (itemList.Length > i) currentItem = itemList[i];
                LevelUpUnlockedItemViewController.Present(new LevelUpUnlockedItemViewController(this, itemViews[i], currentItem));
            }
        }
        
        public int GetCurrentLevel()
        {
            return Singleton<UserInfo>.Instance.Level;
        }


        //////////////////////////////////////////////////////////////////////////
        //  Event Handling

        public void NavigateToItemInMarket(int itemId)
        {
            // Opens the shop at once with fixed arguments, then hides this dialog.
            ShopViewController.Present(new ShopViewController(EquipmentType.Invalid, 0, false), ViewPresentation.Immediate);
            CloseDialog();
        }

        public void CloseDialog()
        {
            // Requires ShowView's callback to have run, since _levelUpView is set there.
            _levelUpView.GetComponent<Dialog>().Hide();
        }
    }
}

/*
 * Extends the shared item list with catalogue queries: items unlocked at a level, items in one or
 * several categories, an item id's category, and items tied to a grocer or an appliance type.
 * Level, category and id lookups scan the inherited Items, while the grocer and appliance queries
 * read Data.data values and cast each to AppItemMessage.
 */
using System.Collections.Generic;
using System.Linq;

using Belsavel.Items;

namespace Belsavel.Game
{
    public class AppItemList : BaseItemList< AppItemMessage, AppItemList >
    {
        public HashSet< AppItemMessage > GetItemsUnlockedForLevel( int level )
        {
            var ret = new HashSet< AppItemMessage >();
            foreach( AppItemMessage item in Items )
            {
                // Exact match, not at-or-below: level 5 returns only items whose MinLevel is 5.
                if( item.MinLevel == level )
                {
                    ret.Add( item );
                }
            }

            return ret;
        }

        public List<AppItemMessage> GetItemsForCategory(int[] categories)
        {
            List<AppItemMessage> ret = new List<AppItemMessage>();
            // Results follow the array's order; a category listed twice adds its items twice, and
            // an empty array yields an empty list.
            foreach(int category in categories)
            {
                ret.AddRange(GetItemsForCategory(category));
            }
            return ret;
        }

        public List<AppItemMessage> GetItemsForCategory(int category)
        {
            List<AppItemMessage> ret = new List<AppItemMessage>();
            foreach( AppItemMessage i in Items )
            {
                if( i.CellBoardItem.category == category)
                {
                    ret.Add(i);
                }
            }
            return ret;
        }

		public int GetCategoryIdForItemId(int itemId)
		{
			foreach(AppItemMessage i in Items)
			{
				if(i.BaseItem.itemId == itemId)
				{
					return i.CellBoardItem.category;
				}
			}
			// -1 means no item has that id; otherwise the first match's category is returned.
			return -1;
		}

        public AppItemMessage[] GetIngredientsForGrocer(int grocerType)
        {
            // The cast throws if any value in Data.data is not an AppItemMessage; ToArray runs the
            // query once, so the result does not follow later changes.
            var ret = from item in Data.data.Values
                let itemMessage = (AppItemMessage)item
                where itemMessage.IsIngredientForGrocer(grocerType)
                select itemMessage;

            return ret.ToArray();
        }

        public AppItemMessage[] GetItemsWithApplianceType(int applianceType)
        {
            var ret = from item in Data.data.Values
                let itemMessage = (AppItemMessage)item
                where itemMessage.IsApplianceItemOfType(applianceType)
                select itemMessage;

            return ret.ToArray();            
        }
    }
}

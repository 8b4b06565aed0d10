/*
 * Wraps a protobuf craft record with the bakery category data and the queries that the cooking UI
 * and discovery logic use. Most properties forward to the wrapped CraftMessage, and product
 * details are looked up in AppItemList by the product item id. Availability combines the player
 * level, compared with the craft's minimum level, and the on-board storage count of each
 * ingredient. Instances sort by their base craft and can be duplicated with Clone.
 */
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;
using Belsavel.CellBoard;
using Belsavel.Crafting;
using ProtoBuf;

namespace Belsavel.Game {
  [ProtoContract]
  [System.Serializable]
	public class AppCraftMessage : ProtobufMessage, System.IComparable, ICraftMessage {
    /// <summary>
    /// Top-level kind of product; the Spice and MixedIngredient sub-categories only count when the
    /// category is Appliance, as IsSpiceCraft and IsMixedIngredientCraft require.
    /// </summary>
    public enum BakeryCraftCategory {
      None=0,
      HardwarePart,
      Discovery,
			Appliance
		}

    public enum BakeryCraftSubCategory {
      None=0,
			Spice,
			MixedIngredient
    }

    [ProtoMember(1, Name="baseCraft")]
    private CraftMessage
      _baseCraft;

    /// <summary>
    /// For a Discovery craft, this is the craft id of the recipe it teaches; DiscoveryManager maps
    /// that id back to this craft.
    /// </summary>
    [ProtoMember(2)]
    public int
      discoveryCraftId;

    [ProtoMember(3)]
    public BakeryCraftCategory
      productCategory;

    [ProtoMember(4)]
    public BakeryCraftSubCategory
      productSubCategory;

    /// <summary>
    /// Hidden crafts are skipped when ApplianceCraftList groups appliance crafts.
    /// </summary>
    [ProtoMember(5)]
    public bool
      isHidden;

    /// <summary>
    /// Not a proto member, so serialization does not carry it; it starts as true.
    /// </summary>
    private bool _isSelectionEnabled = true;

		public AppCraftMessage() { }

    #region Properties
    public string Name { get { return BaseCraft.name; } }
    public int Maturity { get { return BaseCraft.maturity; } }
		
		/// <summary>
		/// Null when the craft has no product; otherwise it is whatever LoadById returns for the
		/// product item id.
		/// </summary>
		public AppItemMessage ProductItemMessage {
			get {
				if (HasProduct()) {
					return AppItemList.Instance.LoadById(ProductItemId);
				} else {
					return null;
				}
			}
		}

		/// <summary>
		/// The product item's quantity, or 0 when there is no product item; Income below works the
		/// same way using the board item's income.
		/// </summary>
		public int Yield {
			get {
				AppItemMessage itemMessage = ProductItemMessage;
				if (itemMessage != null) {
					return itemMessage.BaseItem.quantity;
				}
				return 0;
			}
		}

		public int Income {
			get {
				AppItemMessage itemMessage = ProductItemMessage;
				if (itemMessage != null) {
					return itemMessage.CellBoardItem.income;
				}
				return 0;
			}
		}
		#endregion

		#region Category queries

		public bool IsDiscoveryCraft() {
			return (productCategory == BakeryCraftCategory.Discovery);
		}

    public bool IsHardwarePartCraft() {
      return (productCategory == BakeryCraftCategory.HardwarePart);
    }

    public bool IsApplianceCraft() {
      return (productCategory == BakeryCraftCategory.Appliance);
    }

    public bool IsSpiceCraft() {
			return ((productCategory == BakeryCraftCategory.Appliance) &&
			        (productSubCategory == BakeryCraftSubCategory.Spice));
		}

		public bool IsMixedIngredientCraft() {
			return ((productCategory == BakeryCraftCategory.Appliance) &&
			        (productSubCategory == BakeryCraftSubCategory.MixedIngredient));
		}

		#endregion

    /// <summary>
    /// Most product-based members check this first, because the product may be absent.
    /// </summary>
    public bool HasProduct() {
      return (BaseCraft.product != null);
    }

    public int ProductItemId {
      get {
        if (HasProduct()) {
          return BaseCraft.product.itemId;
        }
        return 0;
      }
    }

    /// <summary>
    /// A craft with minLevel 5 is unlocked at player level 5 and above.
    /// </summary>
    public bool IsUnlocked() {
      return UserInfo.Instance.Level >= BaseCraft.minLevel;
    }

    /// <summary>
    /// Checks storage part by part and stops at the first shortfall; for example, a part needing 3
    /// with 2 stored gives false. A craft with no parts passes.
    /// </summary>
    public bool HasIngredients() {
      foreach (CraftPartMessage part in BaseCraft.parts) {
        int owned = BoardStorageManager.Instance.GetCurrentSpaceUsedByItem(part.itemId);
        if (owned < part.quantity) {
          return false;
        }
      }
      return true;
    }

		#region ICraftMessage implementation

		public bool CanCraft() {
			return (HasIngredients() && IsUnlocked());
		}

		public CraftMessage BaseCraft {
			get {
				return _baseCraft;
			}
		}

		#endregion

		#region IComparable implementation

		/// <summary>
		/// An argument that is not an AppCraftMessage makes the cast throw; the ordering itself is
		/// fully delegated to the base crafts.
		/// </summary>
		public int CompareTo(object obj) {
			AppCraftMessage other = (AppCraftMessage) obj;

			return this.BaseCraft.CompareTo(other.BaseCraft);
		}

		#endregion

		#region IListItem implementation

		public bool IsSelectionEnabled {
			get {
				return _isSelectionEnabled;
			}
			set {
				_isSelectionEnabled = value;
			}
		}

		/// <summary>
		/// Builds a new message that carries over the base craft, the discovery id, both category
		/// fields and the selection flag.
		/// </summary>
		public AppCraftMessage Clone() {
			AppCraftMessage result = new AppCraftMessage();
			result._baseCraft           = this.BaseCraft;
			result.discoveryCraftId     = this.discoveryCraftId;
			result.productCategory      = this.productCategory;
			result.productSubCategory   = this.productSubCategory;
			result.IsSelectionEnabled   = this.IsSelectionEnabled;
			return result;
		}

		#endregion
  }
}

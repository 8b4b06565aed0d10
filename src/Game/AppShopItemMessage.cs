/*
 * Holds a settable bakery shop category id and item id, both starting at -1. Unlike the other
 * messages here, it carries no protobuf or Unity serialization attributes.
 */
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
  public class AppShopItemMessage
  {
    private int _bakeryShopCategoryId = -1;
    public int BakeryShopCategoryId {
      get {
        return _bakeryShopCategoryId;
      }
      set {
        _bakeryShopCategoryId = value;
      }
    }

    private int _bakeryShopItemId = -1;
    public int BakeryShopItemId {
      get {
        return _bakeryShopItemId;
      }
      set {
        _bakeryShopItemId = value;
      }
    }
  }
}

/*
 * Holds one settable bakery shop category id, which starts at -1 until it is assigned.
 */
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
  public class AppShopCategoryMessage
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
  }


}

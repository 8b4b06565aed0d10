/*
 * Displays one item's thumbnail, name and count from a data source, with counts written as "x"
 * plus the number, for example 3 becomes "x3". Discard taps are forwarded to subscribers through
 * the DiscardTapped event.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
  public class CounterConfirmDiscardView : MonoBehaviour, IConfigurable<ICounterConfirmDiscardViewDataSource>
  {
    private ICounterConfirmDiscardViewDataSource _dataSource;

    [SerializeField] private Image _itemImage;
    [SerializeField] private FontController _itemName;
    [SerializeField] private FontController _itemCount;

    public delegate void CookingDiscardViewCallback();

    public event CookingDiscardViewCallback DiscardTapped;

    public void Configure(ICounterConfirmDiscardViewDataSource data)
    {
      _dataSource = data;
      // The sprite loads asynchronously, so the image may update after Configure returns.
      _itemImage.AsyncLoadSprite(_dataSource.ItemThumbnail);
      _itemName.text = _dataSource.ItemName;
      _itemCount.text = string.Format("x{0}", _dataSource.ItemCount);
    }

    public void OnDiscardTapped()
    {
      DiscardTapped();
    }
  }
}

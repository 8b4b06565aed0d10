/*
 * Slider view component that forwards show events and the close button to a ShopViewController and
 * exposes edit and idle animation switches. It subscribes to ViewShowHideHelper on Awake and on
 * reuse, and unsubscribes and drops its controller when stored or destroyed. Configure must supply
 * the controller before the show begins, because OnViewShowBegin builds both collection
 * controllers through it.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{

[RequireComponent(typeof(ShopViewAnimatorEditHideDelegate))]
public class ShopView : MonoBehaviour, IRecyclable, IConfigurable<ShopViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
{
    [SerializeField] ShopCategoryCollectionView _categoryCollectionView;
    [SerializeField] ShopItemCollectionView _itemCollectionView;

    ShopViewController               _controller;
    ShopViewAnimatorEditHideDelegate _shopAnimatorDelegate;

    private void Awake()
    {
        _shopAnimatorDelegate = gameObject.GetRequiredComponent<ShopViewAnimatorEditHideDelegate>();
        // A freshly created view subscribes the same way as a recycled one.
        OnReuse();
    }

    private void OnDestroy()
    {
        OnStore();
    }

    public void OnReuse()
    {
        gameObject.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
    }

    public void OnStore()
    {
        GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        _controller = null;
    }

    public void Configure(ShopViewController controller)
    {
        _controller = controller;
    }

    #region IViewShowBeginSubscriber

    public void OnViewShowBegin(GameObject view)
    {
        _controller.PresentCategoryCollectionViewController(_categoryCollectionView);
        _controller.PresentItemCollectionViewController(_itemCollectionView);
    }

    #endregion

    #region UI Event Handlers

    public void OnClosePressed()
    {
        _controller.CloseSlider();
    }

    #endregion

    public void DoViewEdit()
    {
        // Edit and idle states are handled entirely by the required animator delegate.
        _shopAnimatorDelegate.BeginViewEdit();
    }

    public void DoViewIdle()
    {
        _shopAnimatorDelegate.BeginViewIdle();
    }

    public bool IsInEditState()
    {
        return _shopAnimatorDelegate.IsInEditState();
    }
}

}

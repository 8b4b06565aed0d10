/*
 * Thin wrapper around the CollectionView on the same GameObject. Awake fetches it, and Configure
 * makes the given controller both its data provider and its element callback subscriber, so
 * Configure must run after Awake. Reloads pass straight through to the CollectionView.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Social
{
    public class SocialItemCollectionView : MonoBehaviour, IConfigurable<SocialItemCollectionViewController>
    {
        CollectionView _collectionView;

        SocialItemCollectionViewController _controller;

        void Awake()
        {
            _collectionView = gameObject.GetComponent<CollectionView>();
        }

        public void Configure(SocialItemCollectionViewController controller)
        {
            _controller = controller;
            _collectionView.ElementCallbackSubscriber = _controller;
            _collectionView.DataProvider = _controller;
        }

        public void ReloadData()
        {
            _collectionView.ReloadData();
        }

        public void ReloadIndex(int index)
        {
            _collectionView.ReloadIndex(index);
        }
    }
}

/*
 * Links the storage grid to the ICollectionView on the same object. Configure makes the controller
 * both the callback subscriber and the data provider, then reloads every cell.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class StorageCollectionView : MonoBehaviour, IConfigurable<StorageCollectionViewController>
    {
        private ICollectionView _collectionView;

        [SerializeField]
        private GridLayoutGroup _layout;

        public GridLayoutGroup Layout
        {
            get
            {
                return _layout;
            }
        }

        void Awake()
        {
            // Looked up in Awake, so Configure must not run before Awake.
            _collectionView = gameObject.GetComponent<ICollectionView>();
        }

        public void Configure(StorageCollectionViewController controller)
        {
            _collectionView.ElementCallbackSubscriber = controller;
            _collectionView.DataProvider = controller;
            _collectionView.ReloadData();
        }
    }
}

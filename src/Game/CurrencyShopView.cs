/*
 * Unity view for the currency shop dialog: it switches between coin, gem and error panels and
 * shows the player's coin and gem balances. Its controller passes itself in through Configure,
 * which picks the opening panel and must come before anything else that reads the controller. When
 * the view starts showing, it asks the controller to fill the item slots of both panels. The HUD
 * positions and animation settings feed the controller's purchase animation.
 */
using UnityEngine;
using Belsavel.Core;
using System.Collections.Generic;
using Belsavel.Shop;
using Belsavel.UI;

namespace Belsavel.Game
{
    public class CurrencyShopView : MonoBehaviour, IConfigurable<CurrencyShopViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        CurrencyShopViewController _controller;
        /// <summary>
        /// Fixed slot objects; the controller fills them in order and leaves extra slots without a
        /// product.
        /// </summary>
        [SerializeField] List<GameObject> _coinItemViews;
        [SerializeField] List<GameObject> _gemItemViews;
        [SerializeField] FontController _coinHudText;
        [SerializeField] FontController _gemHudText;
        [SerializeField] GameObject _coinHudView;
        [SerializeField] GameObject _gemHudView;
        [SerializeField] GameObject _coinShopView;
        [SerializeField] GameObject _gemShopView;
        [SerializeField] GameObject _errorView;
        [SerializeField] GameObject _containerView;
        
        /// <summary>
        /// Read by the controller when it starts the coin animation after a purchase.
        /// </summary>
        public float purchaseAnimationMultiplier = 1.0f;
        public float purchaseAnimationDuration = 0.4f;
        
        void Awake()
        {
            // Registers for the show event that triggers OnViewShowBegin; OnDestroy unregisters.
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }
        
        void OnDestroy()
        {
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }
        
        public void Configure(CurrencyShopViewController controller)
        {
            _controller = controller;
            
            if (_controller.openToGems) {
                ShowGemShop();
            } else {
                ShowCoinShop();
            }

            Refresh();
        }

        public void OnViewShowBegin(GameObject view)
        {
            _controller.PresentCoinItemViewControllers(_coinItemViews);
            _controller.PresentGemItemViewControllers(_gemItemViews);
        }
        
        public void Refresh()
        {
            _coinHudText.text = _controller.GetCashAmount().ToString();
            _gemHudText.text = _controller.GetFavorAmount().ToString();
        }
        
        public Vector3 CoinHudRectPosition
        {
            get {
                // Text position plus its HUD container's position, used as the target of the
                // purchase animation.
                return _coinHudText.GetComponent<RectTransform>().transform.localPosition +
                    _coinHudView.GetComponent<RectTransform>().transform.localPosition;
            }
        }

        public Vector3 GemHudRectPosition
        {
            get {
                return _gemHudText.GetComponent<RectTransform>().transform.localPosition +
                    _gemHudView.GetComponent<RectTransform>().transform.localPosition;
            }
        }

        public Vector3 ItemContainerViewPosition
        {
            get {
                return _containerView.GetComponent<RectTransform>().transform.localPosition;
            }
        }

        public void ShowCoinShop()
        {
            _errorView.SetActive(false);
            _coinShopView.SetActive(true);
            _gemShopView.SetActive(false);
        }
        
        public void ShowGemShop()
        {
            _errorView.SetActive(false);

            // A failed product load takes precedence, then the level requirement. When the shop is
            // locked, only a message appears and the current panel stays visible.
            if (_controller.HasGemShopError()) {
                ShowError();
            } else if (_controller.CanAccessGemShop()) {
                _coinShopView.SetActive(false);
                _gemShopView.SetActive(true);
            } else {
                _controller.ShowGemShopLockedMessage();
            }
        }
        
        public void OnClosePressed()
        {
            _controller.CloseDialog();
        }

        public void ShowError()
        {
            _coinShopView.SetActive(false);
            _gemShopView.SetActive(false);
            _errorView.SetActive(true);
        }

        /// <summary>
        /// Clears the error panel and requests the product list again; a further failure brings the
        /// error panel back.
        /// </summary>
        public void ReloadGemShop()
        {
            _errorView.SetActive(false);
            _gemShopView.SetActive(true);
            _controller.PresentGemItemViewControllers(_gemItemViews);
        }
    }
}

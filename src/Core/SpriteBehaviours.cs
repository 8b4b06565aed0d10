using Belsavel.Core;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Belsavel.Core
{
    /// <summary>
    /// A layer of abstraction between loading assets and applying those to UI Components
    /// </summary>
    public static class SpriteBehaviourExtensions
    {
        /// <summary>
        /// Asynchronously applies an image to the specified image component
        /// </summary>
        /// <param name="spriteName">Sprite name including extension</param>
        public static void AsyncLoadSprite(this Image imageComponent, string spriteName)
        {
            // Reuses any existing loader on the object, so a new call replaces the pending sprite
            // name.
            var imageLoader = imageComponent.gameObject.GetOrAddComponent<ImageLoadingBehaviour>();
            imageLoader.LoadSpriteWhenActive(spriteName);
        }

        /// <summary>
        /// Asynchronously applies an image to the buttons background, as well as its
        /// Sprite State Pressed and Sprite State Disabled.
        ///
        /// Created to mimic asynchronous image loading on the editor created on Unity 5.2
        /// and up.
        /// </summary>
        /// <param name="backgroundSpriteName">Sprite name including extension for Background Image</param>
        /// <param name="pressedSpriteName">Sprite name including extension for Pressed Image</param>
        /// <param name="disabledSpriteName">Sprite name including extension for Disabled Image</param>
        public static void AsyncLoadSprites(this Button buttonComponent,
            string backgroundSpriteName, string pressedSpriteName = null, string disabledSpriteName = null)
        {
            var imageLoader = buttonComponent.gameObject.GetOrAddComponent<ImageLoadingBehaviour>();
            imageLoader.LoadSpriteWhenActive(backgroundSpriteName);

            // The state-sprite loader is added only when at least one of the state sprite names is
            // set.
            if (!string.IsNullOrEmpty(pressedSpriteName) || !string.IsNullOrEmpty(disabledSpriteName))
            {
                var statefulButton = buttonComponent.gameObject.GetOrAddComponent<ButtonSpriteStateLoadingBehaviour>();
                statefulButton.LoadButtonSpritesWhenActive(pressedSpriteName, disabledSpriteName);
            }
        }
    }

    /// <summary>
    /// Asynchronously loads an image and a loading indicator
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class ImageLoadingBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Shows a sprite loaded by name on the sibling Image, with a spinner while the asset is
        /// still downloading. The component destroys itself once the sprite is applied.
        /// </summary>
        string _spriteName = string.Empty;
        string _spinnerName = "LoadingSpinner";
        bool _hasLoadingIndicator;
        bool _isLoading;
        Image _imageComponent;
        GameObject _spinner;
        bool _complete;

        private Vector2 defaultCenter = new Vector2(0.5f, 0.5f);

        private Image ImageComponent
        {
            get {
                if (_imageComponent == null)
                {
                    _imageComponent = GetComponent<Image>();
                }

                return _imageComponent;
            }
        }

        /// <summary>
        /// Delays rendering of images until they are loaded
        /// </summary>
        void Awake()
        {
            // An image with no sprite is hidden so that an empty white box does not flash before
            // the load finishes.
            if (ImageComponent.sprite == null)
            {
                ImageComponent.enabled = false;
            }
        }

        /// <summary>
        /// Required since coroutines will not fire with inactive objects, as well as game objects needing to be active
        /// </summary>
        void Update()
        {
            // Runs every frame. The _isLoading guard makes this a no-op once a load has started;
            // it exists to start a load requested while the object was inactive.
            StartSpriteLoad();
        }

        /// <summary>
        /// Asynchronously loads a sprite when activated... if already active,
        /// immediately loads the sprite.
        /// </summary>
        public void LoadSpriteWhenActive(string spriteName)
        {
            _spriteName = spriteName;
            // Clearing the flag lets the new name start a new load, replacing any coroutine still
            // running.
            _isLoading = false;

            if (isActiveAndEnabled)
            {
                StartSpriteLoad();
            }
        }

        private void StartSpriteLoad()
        {
            if (!string.IsNullOrEmpty(_spriteName) && !_isLoading)
            {
                _isLoading = true;
                // Cancels the previous image and spinner coroutines so that an older load cannot
                // overwrite the newer sprite.
                StopAllCoroutines();

                if(!AssetManager.Instance.IsAssetDownloaded(_spriteName))
                {
                    _hasLoadingIndicator = true;
                    // start coroutine to display loading indicator
                    StartCoroutine(AddLoadingIndicatorPrefab());
                }

                //start coroutine for image so if both changed, they happen basically at the same time
                StartCoroutine(AsyncLoadImageSprite());
            }
        }

        private IEnumerator AsyncLoadImageSprite()
        {
            //still try to load cached images synchronoously
            AssetLoadRequest request = AssetManager.Instance.LoadAsset(_spriteName, true);
            if (!request.IsFinished)
            {
                yield return StartCoroutine(request);
            }
            var loadedTexture = request.Asset<Texture2D>();
            
            // On failure the image stays hidden and the spinner, if shown, stays. This component
            // then remains on the object without retrying.
            if (loadedTexture == null)
            {
                yield break;
            }

            // replace the image content once it has actually loaded in
            ImageComponent.sprite = Sprite.Create(loadedTexture, 
                new Rect(0, 0, loadedTexture.width, loadedTexture.height), defaultCenter);
            ImageComponent.enabled = true;

            if (_hasLoadingIndicator)
            {
                //get rid of whatever we instantiated before
                Destroy(_spinner);
                _spinner = null;
            }
            
            // Tells the spinner coroutine, if its load finishes late, not to create a spinner
            // after the image is already shown.
            _complete = true;

            // get rid of current behavior object
            // (this component only needs to run once)
            Destroy(this);
        }

        private IEnumerator AddLoadingIndicatorPrefab()
        {
            // hide active image component
            ImageComponent.enabled = false;

            var request = AssetManager.Instance.LoadAsset("LoadingSpinner.prefab", true);
            
            yield return StartCoroutine(request);
            
            // The spinner load can finish after the image. Checking _complete prevents an orphaned
            // spinner.
            if (_complete)
                yield break;

            var prefab = request.Asset<GameObject>();
            if(prefab == null)
                yield break;

            // retrieve the loading prefab and add it to the scene content
            // (unless already created, as repeat calls this method multiple
            // times prior to content load)
            if(_spinner == null)
            {
                _spinner = GameObject.Instantiate(prefab);
                _spinner.name = _spinnerName;
                // false keeps the prefab's local layout relative to the parent.
                _spinner.transform.SetParent(gameObject.transform, false);
            }
            
        }
    }

    /// <summary>
    /// Currently targeted at Button components, however modifications to support
    /// toggles or other interactive elements should be straight forward.
    /// 
    /// This class is meant to be attached alongside an image behavior and is slightly
    /// different since otherwise loading image components for Sprite State images on
    /// buttons would require having a Resources version for those as well.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class ButtonSpriteStateLoadingBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Loads the Pressed and Disabled sprites for the button's SpriteState. It destroys itself
        /// after one attempt.
        /// </summary>
        string _buttonPressedSpriteName;
        string _buttonDisabledSpriteName;
        bool _isLoading;
        Button _buttonComponent;

        private Vector2 defaultCenter = new Vector2(0.5f, 0.5f);

        private Button ButtonComponent
        {
            get {
                if (_buttonComponent == null)
                {
                    _buttonComponent = GetComponent<Button>();
                }
                
                return _buttonComponent;
            }
        }

        // Required since coroutines will not fire with inactive objects
        void Update()
        {
            StartSpriteLoad();
        }

        public void LoadButtonSpritesWhenActive(string pressedSpriteName, string disabledSpriteName)
        {
            _buttonPressedSpriteName = pressedSpriteName;
            _buttonDisabledSpriteName = disabledSpriteName;
            _isLoading = false;

            if (isActiveAndEnabled)
            {
                StartSpriteLoad();
            }
        }

        private void StartSpriteLoad()
        {
            if (!string.IsNullOrEmpty(_buttonPressedSpriteName) ||
                !string.IsNullOrEmpty(_buttonDisabledSpriteName))
            {
                // A new request clears _isLoading, so loading starts only once per request.
                if(!_isLoading)
                {
                    _isLoading = true;
                    StopAllCoroutines();
                    StartCoroutine (AsyncLoadSprites ());
                }
            }
        }
        
        private IEnumerator AsyncLoadSprites()
        {
            Sprite pressedSprite = null;
            Sprite disabledSprite = null;

            if (!string.IsNullOrEmpty(_buttonPressedSpriteName))
            {
                var request = AssetManager.Instance.LoadAsset(_buttonPressedSpriteName, true);
                if (!request.IsFinished)
                {
                    yield return StartCoroutine(request);
                }
                var loadedTexture = request.Asset<Texture2D>();
                
                // If either named sprite fails, the state is left unchanged and this component
                // stays on the object.
                if (loadedTexture == null)
                {
                    yield break;
                }

                pressedSprite = Sprite.Create(loadedTexture, 
                    new Rect(0, 0, loadedTexture.width, loadedTexture.height), defaultCenter);
            }
            
            if (!string.IsNullOrEmpty(_buttonDisabledSpriteName))
            {
                var request = AssetManager.Instance.LoadAsset(_buttonDisabledSpriteName, true);
                if (!request.IsFinished)
                {
                    yield return StartCoroutine(request);
                }
                var loadedTexture = request.Asset<Texture2D>();
                
                if (loadedTexture == null)
                {
                    yield break;
                }

                disabledSprite = Sprite.Create(loadedTexture, 
                    new Rect(0, 0, loadedTexture.width, loadedTexture.height), defaultCenter);
            }
            
            // if we actually got a sprite, only override STATE
            if (pressedSprite != null || disabledSprite != null)
            {
                // Only the requested states are replaced; the others, including the highlighted
                // sprite, keep their current sprites.
                var state = ButtonComponent.spriteState;
                if (pressedSprite != null)
                {
                    state.pressedSprite = pressedSprite;
                }
                if (disabledSprite != null)
                {
                    state.disabledSprite = disabledSprite;
                }
                
                ButtonComponent.spriteState = state;
            }
            
            // get rid of current behavior object
            // (this component only needs to run once)
            Destroy(this);
        }
    }
}

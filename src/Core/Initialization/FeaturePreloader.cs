using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


namespace Belsavel.Core.Initialization
{

    /// <summary>
    /// Steps through collection of preloadable features, prepping each one. 
    /// This script should be attached to a game object with a prefab configured that includes
    /// game objects that implement IProgressNotifier interface.
    /// </summary>
    public class FeaturePreloader : MonoBehaviour
    {
        [System.Serializable]
        public class ProgressEvent : UnityEvent<float> {}
        [System.Serializable]
        public class ProgressPercentEvent : UnityEvent<string> {}
        [System.Serializable]
        public class LoadCompleteEvent : UnityEvent {}

        public GameObject[] preloadedFeatures;
        public Canvas preloadCanvas;

        public ProgressEvent OnFeatureProgressUpdated = new ProgressEvent();
        public ProgressPercentEvent OnFeatureProgressPercentUpdated = new ProgressPercentEvent();
        public LoadCompleteEvent OnFeaturesFinishedLoading = new LoadCompleteEvent();
        
        /// <summary>
        /// Maps each notifier to its last progress; null once loading has finished.
        /// </summary>
        private Dictionary<IProgressNotifier, float> _progressMap;

        public float TotalProgress
        {
            get
            {
                // Null, meaning nothing has subscribed yet or loading is already done, reads as 0.
                if (_progressMap == null)
                {
                    return 0;
                }

                // With no usable features, progress is 1, so loading finishes at once.
                if (_progressMap.Count == 0)
                {
                    return 1;
                }

                float totalProgress = 0;
                
                foreach (float f in _progressMap.Values)
                {
                    totalProgress += f;
                }

                // An unweighted mean, so each feature counts equally; e.g. 1.0 and 0.5 give 0.75.
                totalProgress /= _progressMap.Count;

                return totalProgress;
            }
        }

        public bool IsFinishedLoading { get; private set; }
        
        void Awake()
        {
            SubscribeToProgressNotifierEvents();
        }
        
        void OnDestroy()
        {
            UnsubscribeFromProgressNotifierEvents();
            CleanupPreloadUI();
        }

        void SubscribeToProgressNotifierEvents()
        {
            IsFinishedLoading = false;
            _progressMap = new Dictionary<IProgressNotifier, float>();

            // For each feature to be preloaded
            foreach (GameObject featureGameObj in preloadedFeatures)
            {
                if (featureGameObj == null)
                {
                    continue;
                }
                
                // Objects without an IProgressNotifier are skipped and do not count toward
                // progress.
                IProgressNotifier progressNotifier = featureGameObj.GetComponent<IProgressNotifier>();
                
                if (progressNotifier == null)
                {
                    continue;
                }

                // Track progress
                _progressMap.Add(progressNotifier, 0);
            }

            // Subscription happens only after the map is fully built, since handlers read the map.
            foreach (var progressNotifier in _progressMap.Keys)
            {
                progressNotifier.ProgressUpdatedEvent += HandleProgressUpdatedEvent;
                progressNotifier.ProgressCompleteEvent += HandleProgressCompleteEvent;
            }
            
            // Before app starts, ensure all features didn't somehow immediately finish loading (likely because of caching)
            CheckForFeaturesFinishedLoading();
        }

        void UnsubscribeFromProgressNotifierEvents()
        {
            if (_progressMap == null)
            {
                return;
            }

            foreach (var progressNotifier in _progressMap.Keys)
            {
                if (progressNotifier == null)
                {
                    continue;
                }

                progressNotifier.ProgressUpdatedEvent -= HandleProgressUpdatedEvent;
                progressNotifier.ProgressCompleteEvent -= HandleProgressCompleteEvent;
            }
        }

        void CleanupPreloadUI()
        {
            if (preloadCanvas != null)
            {
                Destroy(preloadCanvas.gameObject);
            }
        }

        void CheckForFeaturesFinishedLoading()
        {
            // Only the averaged progress is checked, so a feature that completes without reporting
            // 1 holds up loading.
            if (TotalProgress < 1)
            {
                return;
            }
            
            // Destroy canvas so that preload UI goes away before game begins
            CleanupPreloadUI();

            // Unsubscribe from progress notifier events
            UnsubscribeFromProgressNotifierEvents();
            
            // Finish
            IsFinishedLoading = true;
            OnFeaturesFinishedLoading.Invoke();

            // Cleared after invoking, so listeners still see TotalProgress as 1 during the
            // callback.
            _progressMap = null;
        }

        /// <summary>
        /// Track each progress notifier's progress
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="featureProgress"></param>
        void HandleProgressUpdatedEvent(IProgressNotifier sender, float featureProgress)
        {
            // Updates arriving after the map is cleared would throw, since _progressMap is then
            // null.
            _progressMap[sender] = featureProgress;
            OnFeatureProgressUpdated.Invoke(TotalProgress);
            OnFeatureProgressPercentUpdated.Invoke((TotalProgress*100).ToString("n0") + " %");
        }

        /// <summary>
        /// When a feature is completed, unsubscribe from its events.
        /// If all features have completed, notify that preloading is finished.
        /// </summary>
        /// <param name="sender"></param>
        void HandleProgressCompleteEvent(IProgressNotifier sender)
        {
            // Its last reported value stays in the map and still counts toward the average.
            sender.ProgressUpdatedEvent -= HandleProgressUpdatedEvent;
            sender.ProgressCompleteEvent -= HandleProgressCompleteEvent;

            CheckForFeaturesFinishedLoading();
        }
    }

}

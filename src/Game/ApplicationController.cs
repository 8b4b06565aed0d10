using System;

using Belsavel.Game;
using Belsavel.UI;
using Belsavel.CellBoard;
using Belsavel.Tutorials;
using Belsavel.InputHandling;
using Belsavel.Core.Initialization;
using Belsavel.Shop;

using UnityEngine.Events;
using Belsavel.CameraTools;
using UnityEngine;
using Belsavel.Core;
using Belsavel.Audio;
using Belsavel.Items;

namespace Belsavel.Game
{
	/// <summary>
	/// Top-level class for the game.  Handles top-level events and allows dependencies to be injected.
	/// </summary>
	public class ApplicationController : MonoBehaviour
	{
		public FeaturePreloader featurePreloader;
		private IDisposable	_questUIDisposer;

		void Start ()
		{
			// Starts at once when there is no preloader or it has already finished; otherwise
			// waits for its event.
			if (featurePreloader == null || featurePreloader.IsFinishedLoading) {
				HandleApplicationDidStart();
			}
			else {
				featurePreloader.OnFeaturesFinishedLoading.AddListener(HandleFeaturesFinishedLoading);
			}
		}

		void OnDestroy()
		{
			if(_questUIDisposer != null){
				_questUIDisposer.Dispose();
			}
			// Also covers being destroyed before loading finished, when the listener is still
			// attached.
			if (featurePreloader != null) {
				featurePreloader.OnFeaturesFinishedLoading.RemoveListener(HandleFeaturesFinishedLoading);
			}
		}

		private void HandleFeaturesFinishedLoading() 
		{
			HandleApplicationDidStart();
		}

		private void HandleApplicationDidStart()
		{
			// Unsubscribes so that a later event cannot start the game a second time.
			if (featurePreloader != null) {
				featurePreloader.OnFeaturesFinishedLoading.RemoveListener(HandleFeaturesFinishedLoading);
			}

			// The tutorial runs in the presentation callback, so it begins only after the HUD is
			// presented.
			HUDViewController.Present(new HUDViewController(), () =>
			{
				Singleton<TutorialManager>.Instance.PlayTutorial(Singleton<AppConstants>.Instance.FTUETutorialId);
				// The earnings while away, once the tutorial that may turn them off has started.
				FindObjectOfType<FastSimulationManager>().Initialize();
			});

			// start the background music
			Singleton<AudioController>.Instance.PlayBGMusic("B2bg.ogg");
			Singleton<AudioController>.Instance.UpdateMusicVolumeWithUserSettings();
			Singleton<AudioController>.Instance.UpdateSFXVolumeWithUserSettings();

            // Let the quest UI initialize by hooking into controlled game events.
            _questUIDisposer = Singleton<QuestUIManager>.Instance.Initialize();

            PackageManager.Instance.RegisterPackageReporter(ContentPackages.Instance);
            PackageManager.Instance.RegisterPackageManagerAssistant(new DefaultPackageManagerAssistant());
            PackageManager.Instance.StartDownloading();
		}
	}
}

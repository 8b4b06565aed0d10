/*
 * Supplies a building-progress slider in the HUD view manager with data read from the configured
 * AppCellBuildingBehaviour: name, image, elapsed, total and remaining time, and the fertilize
 * cost, which serves as both the speed-up and the quick-serve value. Configure must be given that
 * behaviour before Present, because every property reads through it. The slider arrives
 * asynchronously, so Dismiss records _shouldDismiss, and a view that arrives after the request is
 * hidden right after it is shown.
 */
using System;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
    public class AppCellBuildingProgressViewController: IContextualCellViewController, Belsavel.Core.IConfigurable<MonoBehaviour>, IViewEventSubscriber, IViewDismissSubscriber
    {
        AppCellBuildingBehaviour _buildingBehaviour;
		ReusableView _reusableSliderView;
		
		bool  _shouldDismiss = false;

		public string BuildingItemName { get { return _buildingBehaviour.BuildingItemName; } }
		public string BuildingItemImageName { get { return _buildingBehaviour.BuildingItemImageName; } }
		public Int64  ProgressTime { get { return _buildingBehaviour.TimeElapsed; } }
		public Int64  TotalTime { get { return _buildingBehaviour.Maturity; } }
		public Int64  TimeLeft { get { return _buildingBehaviour.TimeLeft; } }
		public int  QuickServeValue { get { return _buildingBehaviour.FertilizeCost; } }
		public int  SpeedUpValue { get { return _buildingBehaviour.FertilizeCost; } }
		/// <summary>
		/// Quick serve is always reported as disabled and speed up as enabled, whatever the
		/// building.
		/// </summary>
		public bool QuickServeEnabled { get { return false; } }
		public bool SpeedUpEnabled { get { return true; } }

		public float GetProgress() 
		{
			// Progress is elapsed time divided by total time, so 30 of 120 gives 0.25. A total of
			// zero or less returns 0 rather than dividing.
			if (TotalTime > 0)
				return (float)ProgressTime / (float)TotalTime;
			else
				return 0;
		}

		// A callback when the player has tapped the quickserve button.
		public void OnQuickServeTapped() 
		{
		}

		// A callback when the player has tapped the speedup button.
		public void OnSpeedUpTapped() 
		{
			// Speed-up is handed entirely to FertilizeBuilding on the building behaviour.
			if (_buildingBehaviour.FertilizeBuilding())
			{
			}
		}
		
		public void Present()
        {
        	ShowView();
        }

		void ShowView()
        {
            // The flag is cleared on each show, so a Dismiss from an earlier presentation does not
            // hide the new slider.
            _shouldDismiss = false;
        	
        	ViewManagerRegistry.NamedViewManager("HUDViewManager").ReuseOrCreate<ReusableView>("BuildingProgressSlider", delegate(ReusableView reusableView)
                                                                                             {
                                                                                                	_reusableSliderView = reusableView;
                                                                                                	AppCellBuildingProgressView view = _reusableSliderView.GetComponent<AppCellBuildingProgressView>();
                                                                                                    view.Configure(this);
                                                                                                    _reusableSliderView.SubscribeToViewEvents(this);
                                                                                                   	_reusableSliderView.Show();
                                                                                                    if(_shouldDismiss)
                                                                                                        _reusableSliderView.Hide();
                                                                                                });
        }

		public void Dismiss()
        {
            _shouldDismiss = true;
            if(_reusableSliderView != null)
                _reusableSliderView.Hide();
        }
        public void OnViewDismiss(GameObject view)
        {
            // This assumes a slider was shown. Clearing the field lets a later Dismiss skip Hide.
            _reusableSliderView.UnsubscribeToViewEvents(this);
            _reusableSliderView = null;
        }
		
		public void Configure(MonoBehaviour data)
		{
			_buildingBehaviour = (AppCellBuildingBehaviour)data;
		}
        

    }
}

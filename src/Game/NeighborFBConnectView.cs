/*
 * Collection cell that shows the Facebook connect reward and forwards a tap to
 * NeighborViewController.FBConnectTapped. Configure only stores the config, and Start writes the
 * reward text and reward visibility from it if a config was set by then.
 */
using System;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	public class NeighborFBConnectViewConfig
	{
		public NeighborViewController controller;
		public int connectReward;
		public bool showReward;
	}
	
	public class NeighborFBConnectView : MonoBehaviour, IConfigurable<NeighborFBConnectViewConfig>, ICollectionViewElement {
	
		[SerializeField] FontController _rewardText;
		[SerializeField] GameObject _rewardView;
		
		public int Index { get; set; }
		
		NeighborViewController _controller;
		NeighborFBConnectViewConfig _config;
		
		void Start()
		{
			if(_config != null) { 
				_rewardText.text = _config.connectReward.ToString();
				_rewardView.SetActive(_config.showReward);
			} 
		}
		
		public void Configure(NeighborFBConnectViewConfig config)
		{
			// OnItemTapped relies on this controller, so Configure must run before the cell is
			// tapped.
			_controller = config.controller;
			_config = config;
		}
		
		public void CleanUp()
		{
		}

		public void OnItemTapped()
		{
			_controller.FBConnectTapped();	
		}
	}
}

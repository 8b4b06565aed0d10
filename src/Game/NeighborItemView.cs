/*
 * Collection cell for one neighbor. Configure keeps the controller and config, and Start writes
 * the level, name, picture and visited marker from that config; the level badge is hidden when
 * showLevel is false. A tap reports the cell's Index to NeighborViewController.CellTapped.
 */
using System;
using Belsavel.Core;
using UnityEngine.UI;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Game
{
	public class NeighborItemViewConfig 
	{
		public NeighborViewController controller;
		public bool showLevel;
		public int level;
		public string name;
		public string imagePath;
		public bool visited;
	}
	
	public class NeighborItemView : MonoBehaviour, IConfigurable<NeighborItemViewConfig>, ICollectionViewElement
	{
		[SerializeField] Image _neighborImage;
		[SerializeField] GameObject _levelView;
		[SerializeField] FontController _levelText;
		[SerializeField] FontController _nameText;
		[SerializeField] GameObject _visitedView;
		
		public int Index { get; set; }
		
		NeighborViewController _controller;
		NeighborItemViewConfig _config;
		
		void Start()
		{
			if(_config != null) { 
				_levelText.text = _config.level.ToString();
				_levelView.SetActive(_config.showLevel);
				
				// The picture is loaded asynchronously from imagePath.
				_neighborImage.AsyncLoadSprite(_config.imagePath);
				
				_nameText.text = _config.name;
				// NeighborViewController never sets visited, so for its cells the marker stays
				// hidden.
				_visitedView.SetActive(_config.visited);
			} 
		}

		
		public void Configure(NeighborItemViewConfig config)
		{
			_controller = config.controller;
			_config = config;
		}
		
		public void CleanUp()
		{
		}
		
		public void OnItemTapped()
		{
			_controller.CellTapped(Index);
		}
	}
}

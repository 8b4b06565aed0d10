/*
 * Collection element holding a search control; a tap calls SearchFriends on the controller passed
 * to Configure, so Configure must come first.
 */
using System;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;

namespace Belsavel.Social
{
	public class SocialFriendSearchView : MonoBehaviour, IConfigurable<SocialItemCollectionViewController>, ICollectionViewElement {
	
        SocialItemCollectionViewController _controller;
		[SerializeField] FontController _searchText;
	
		public int Index { get; set; }
	
		public void Configure(SocialItemCollectionViewController controller)
		{
			_controller = controller;
		}
		
		public void CleanUp()
		{
		}
		
		public void OnSearchTapped()
		{
			_controller.SearchFriends();
		}
	}
}

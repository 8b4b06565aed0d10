/*
 * Settings for a section header: its controller, section type, button title and select-all state.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine.UI;
using UnityEngine;

namespace Belsavel.Social
{
	public class SocialHeaderViewConfig {
		public SocialItemCollectionViewController controller;
		public SocialSectionType type;
		public string buttonTitle;
		public bool allSelected;
	}
}

/*
 * Header cell for one section of the social list. It shows a button title and a select-all toggle,
 * both set from its config, and reports toggle changes and button taps to the list controller
 * along with its section type.
 */
using Belsavel.Core;
using Belsavel.UI;
using Belsavel.Game;
using UnityEngine.UI;
using UnityEngine;

namespace Belsavel.Social
{
	public class SocialHeaderView : MonoBehaviour, IConfigurable<SocialHeaderViewConfig>, ICollectionViewElement
	{
		[SerializeField]
		Toggle _selectAllToggle;
		[SerializeField]
		FontController _buttonText;
		
		SocialItemCollectionViewController _controller;
		SocialSectionType _type;
		bool _setupComplete = false;

		public int Index { get; set; }

		public void Configure(SocialHeaderViewConfig config)
		{
			_setupComplete = false;
			_controller = config.controller;
			_type = config.type;
			_selectAllToggle.isOn = config.allSelected;
			_buttonText.text = config.buttonTitle.ToString();

			_setupComplete = true;
		}

		public void CleanUp () {}

		public void OnToggle(bool toggleOn)
		{
			// Configure clears the flag while it sets isOn, so a change event raised by that
			// assignment is ignored here instead of being taken as a tap.
			if(!_setupComplete) return;

			_controller.SelectAllTapped(toggleOn, _type);
		}

		public void OnButtonTapped()
		{
			_controller.HeaderTapped(_type);
		}
	}
}

/*
 * Fills a locked-shop dialog from its controller with the quest header and message, the guide's
 * name, job and thumbnail, and a requirement panel. One of two requirement containers is shown:
 * level only, or level plus expansion, chosen by the controller's HasExpansionRequirement. Each
 * requirement row shows either a lock image (or a go button) or a check image, depending on
 * whether it is met. Tapping close sends the request back to the controller, which hides the
 * dialog.
 */
using UnityEngine;

using UnityEngine.UI;


using Belsavel.UI;

using Belsavel.Core;

using Belsavel.Game;


namespace Belsavel.Game {
	public class GrocerLockedView : MonoBehaviour, Belsavel.Core.IConfigurable<GrocerLockedViewController> {

		/// <summary>
		/// Set in Configure. OnCloseTapped dereferences it, so Configure must run before the close
		/// button can be used.
		/// </summary>
		private GrocerLockedViewController _controller;



		[SerializeField]
		private FontController _questTitleText;

		[SerializeField]
		private FontController _questBodyText;

		[SerializeField]
		private FontController _guideNameText;

		[SerializeField]
		private FontController _guideInfoText;

		[SerializeField]
		private Image _guideImage;



		/// <summary>
		/// Panel used when the controller reports no expansion requirement.
		/// </summary>
		[SerializeField]
		[Space(10)]
		private GameObject _requirementLevelContainer;

		[SerializeField]
		private FontController _levelOnlyLevelText;

		[SerializeField]
		private GameObject _levelOnlyLockImage;

		[SerializeField]
		private GameObject _levelOnlyCheckImage;



		/// <summary>
		/// Panel used when an expansion requirement exists; it shows the level row and the
		/// expansion row together.
		/// </summary>
		[Space(10)]
		[SerializeField]
		private GameObject _requirementLevelAndExpansionContainer;

		[SerializeField]
		private FontController _bothRequirementLevelText;

		[SerializeField]
		private GameObject _bothRequirementLevelLockImage;

		[SerializeField]
		private GameObject _bothRequirementLevelCheckImage;

		[SerializeField]
		private FontController _bothRequirementExpansionText;

		[SerializeField]
		private GameObject _bothRequirementExpansionGoButton;

		[SerializeField]
		private GameObject _bothRequirementExpansionCheckImage;



		#region IConfigurable implementation

		public void Configure(GrocerLockedViewController controller)

		{

			_controller = controller;



			_questTitleText.text = string.Format("{0}", _controller.LockedMessageHeader);

			_questBodyText.text = string.Format("{0}", _controller.LockedMessage);

			_guideNameText.text = string.Format("{0}", _controller.GuideName);

			_guideInfoText.text = string.Format("{0}", _controller.GuideJobName);



			_guideImage.AsyncLoadSprite(_controller.GuideThumbnail);



			// These two calls use opposite conditions, so exactly one requirement container is
			// active after Configure.
			_requirementLevelContainer.SetActive(!_controller.HasExpansionRequirement);

			_requirementLevelAndExpansionContainer.SetActive(_controller.HasExpansionRequirement);



			if (_controller.HasExpansionRequirement) {

				_bothRequirementLevelText.text = string.Format("Level {0}", _controller.MinLevel);

				// The lock and check images use opposite conditions, so only one is visible for
				// the level row.
				_bothRequirementLevelLockImage.SetActive(!_controller.IsLevelRequirementMet);

				_bothRequirementLevelCheckImage.SetActive(_controller.IsLevelRequirementMet);



				// The minimum comes first and the user's count second. For example, MinExpansion 3
				// and UserExpansionCount 1 give "Expansion 3/1".
				_bothRequirementExpansionText.text = string.Format("Expansion {0}/{1}", _controller.MinExpansion, _controller.UserExpansionCount);

				// An unmet expansion requirement shows the go button in place of the check image.
				_bothRequirementExpansionGoButton.SetActive(!_controller.IsExpansionRequirementMet);

				_bothRequirementExpansionCheckImage.SetActive(_controller.IsExpansionRequirementMet);

			} else {

				// The level-only panel has the same lock/check pair as the combined panel, but no
				// expansion row.
				_levelOnlyLevelText.text = string.Format("Level {0}", _controller.MinLevel);

				_levelOnlyLockImage.SetActive(!_controller.IsLevelRequirementMet);

				_levelOnlyCheckImage.SetActive(_controller.IsLevelRequirementMet);



			}



		}



		#endregion



		public void OnGoExpansionTapped()
		{

		}



		public void OnCloseTapped()
		{

			_controller.OnCloseDialog();

		}



	}



}

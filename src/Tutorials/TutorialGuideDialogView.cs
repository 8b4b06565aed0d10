using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;

namespace Belsavel.Tutorials
{
	/// <summary>
	/// The tutorial guide: the character's picture and a speech bubble with its words, the bubble
	/// moved by the data source's offset.
	/// </summary>
	public class TutorialGuideDialogView : MonoBehaviour, IConfigurable<ITutorialGuideDialogDataSource>
	{
		[SerializeField]
		private Image _characterImage;
		[SerializeField]
		private Text _dialogText;
		[SerializeField]
		private RectTransform _bubble;

		public void Configure(ITutorialGuideDialogDataSource dataSource)
		{
			if (!string.IsNullOrEmpty(dataSource.CharacterImageName))
			{
				_characterImage.AsyncLoadSprite(dataSource.CharacterImageName);
			}
			_dialogText.text = dataSource.DialogText;
			_bubble.localPosition = dataSource.BubbleOffset;
		}
	}
}

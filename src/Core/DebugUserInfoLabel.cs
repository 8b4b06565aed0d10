/*
 * Every frame, writes the current user's id into the Text component on this object, which
 * RequireComponent keeps present.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Core
{
	[RequireComponent(typeof(Text))]
	public class DebugUserInfoLabel : MonoBehaviour
	{
		public enum UserInfoProperty
		{
			UserId
		}
		
		public UserInfoProperty displayedProperty;
		
		private Text _label;
		
		private void Awake()
		{
			_label = gameObject.GetRequiredComponent<Text>();
		}
		
		private void Update()
		{
			_label.text = UserInfo.Instance.Id.ToString();
		}
	}
}

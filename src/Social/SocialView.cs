/*
 * Root component of the social dialog. Once configured with its SocialViewController, its Start
 * asks that controller to build the list controller for the serialized collection view. Depending
 * on the Facebook connection, it then shows either the list or a not-connected panel, with an
 * optional login reward count on the panel. Configure must come before Start, or Start does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Items;
using Belsavel.UI;
using Belsavel.Game;

namespace Belsavel.Social
{
    public class SocialView : MonoBehaviour, IConfigurable<SocialViewController>
    {
        SocialViewController _controller;
        [SerializeField]
        SocialItemCollectionView _collectionView;

        [SerializeField]
        FontController _fbLoginRewardText;
        [SerializeField]
        GameObject _fbLoginRewardView;
        [SerializeField]
        GameObject _giftsCollectionView;
        [SerializeField]
        GameObject _notConnectedView;
        
        public void Start()
        {
            if (_controller == null || _collectionView == null)
            {
                return;
            }

            _controller.PresentCollectionViewController(_collectionView);
            // Passes false so nothing is reloaded here; the list controller's Refresh reloads the
            // list once its data arrives.
            Refresh(false);
		}
		
		public void Configure(SocialViewController controller)
		{
			_controller = controller;
		}

		public void Refresh(bool reloadData = true)
		{
			// When disconnected, the list is hidden and not reloaded.
			if(_controller.IsFBConnected())
			{
				_giftsCollectionView.SetActive(true);
				_notConnectedView.SetActive(false);
				
				if(reloadData)
				{
					_collectionView.ReloadData();
				}
			}
			else
			{
				_giftsCollectionView.SetActive(false);
				_notConnectedView.SetActive(true);
				
				if(_controller.ShowFBLoginReward())
				{
					_fbLoginRewardView.SetActive(true);
					// Shows the reward as x followed by the number, e.g. x5.
					_fbLoginRewardText.text = "x"+_controller.FBLoginReward();
				}
				else
				{
					_fbLoginRewardView.SetActive(false);
				}
			}
		}
		
		public void OnClosePressed()
		{
			_controller.CloseDialog();
		}
		
		public void OnFBLoginPressed()
		{
			_controller.FBLogin();
		}

		public void ReloadIndex(int index)
		{
			_collectionView.ReloadIndex(index);
		}
        
        public void SendSocialCurrencyRequest()
        {
        }
        
        public void AcceptSocialCurrencyRequest()
        {
        }
        
        public void CollectAndResendGift()
        {
        }
    }
}

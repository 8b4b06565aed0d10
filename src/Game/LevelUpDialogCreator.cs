/*
 * For as long as this component exists it listens to the static level-changed event, and on each
 * notification it presents a new level-up dialog in the background presentation mode.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class LevelUpDialogCreator : MonoBehaviour
    {
        void Awake()
        {
            UserLevelManager.OnUserLevelChanged += PopLevelUpDialog;
        }
        
        void OnDestroy()
        {
            UserLevelManager.OnUserLevelChanged -= PopLevelUpDialog;
        }

        void PopLevelUpDialog(int level)
        {
            // The new controller reads the level from UserInfo rather than from this argument.
            LevelUpViewController.Present(new LevelUpViewController(), Belsavel.UI.ViewPresentation.Background);
        }
    }
}

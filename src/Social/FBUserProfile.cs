/*
 * Read-only view of a Soomla UserProfile that exposes its id, username, names and avatar link
 * under app-side names. Each getter reads the wrapped profile on every access, so later changes to
 * that profile show through.
 */
using Soomla.Profile;

namespace Belsavel.Social
{
    public class FBUserProfile
    {
        private UserProfile _soomlaProfile;
        
        public FBUserProfile(UserProfile soomlaProfile)
        {
            _soomlaProfile = soomlaProfile;
        }
        
        public string Fbuid { get { return _soomlaProfile.ProfileId; } }
        public string Username { get { return _soomlaProfile.Username; } }
        public string FirstName { get { return _soomlaProfile.FirstName; } }
        public string LastName { get { return _soomlaProfile.LastName; } }
        public string PictureLink { get { return _soomlaProfile.AvatarLink; } }
    }
}

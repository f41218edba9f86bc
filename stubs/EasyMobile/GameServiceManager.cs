// Stand-in for EasyMobile's GameServiceManager: nobody is signed in here.
using UnityEngine.SocialPlatforms;

namespace EasyMobile
{
    public static class GameServiceManager
    {
        public static ILocalUser LocalUser
        {
            get { return null; }
        }
    }
}

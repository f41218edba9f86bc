// Stand-in for EasyMobile's GameServiceManager, with Unity's UnityEngine.SocialPlatforms.ILocalUser: nobody
// is signed in here.
namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
    }
}

namespace EasyMobile
{
    using UnityEngine.SocialPlatforms;

    public static class GameServiceManager
    {
        public static ILocalUser LocalUser
        {
            get { return null; }
        }
    }
}

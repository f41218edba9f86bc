// Stand-in for EasyMobile's GameServiceManager (game services sign-in): nobody is signed in here, so
// LocalUser is null. Also holds Unity's UnityEngine.SocialPlatforms.ILocalUser, the type of LocalUser,
// which the engine stand-in doesn't offer. No test hooks.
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

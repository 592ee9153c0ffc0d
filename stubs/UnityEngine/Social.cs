// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Google Play Games / Game Center
// sign-in): signs in only as the user that the SIGNIN_USER_ID setting names, else fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        class LocalUser : ILocalUser
        {
            public string id { get; private set; } = "0";
            public void Authenticate(Action<bool> callback)
            {
                var user = Environment.GetEnvironmentVariable("SIGNIN_USER_ID");
                if (!string.IsNullOrEmpty(user)) id = user;
                callback(!string.IsNullOrEmpty(user));
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // The game only imports this namespace.
    internal static class GameCenterPlatform { }
}

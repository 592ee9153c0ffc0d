// Stand-in for the Facebook SDK (Facebook.Unity): sign-in succeeds only as the user that the
// SIGNIN_USER_ID setting names, else it fails.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; internal set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        /// <summary>
        /// Permissions are ignored, and the result passed back is empty, with no token, error or
        /// cancel flag as the SDK's ILoginResult carries.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            var user = Environment.GetEnvironmentVariable("SIGNIN_USER_ID");
            IsLoggedIn = !string.IsNullOrEmpty(user);
            AccessToken.CurrentAccessToken = IsLoggedIn ? new AccessToken { UserId = user } : null;
            callback?.Invoke(new LoginResult());
        }

        class LoginResult : ILoginResult { }
    }
}

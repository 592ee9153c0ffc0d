// The title scene "LoadingFirst": the title (LoadingMain) with its login dialog (LoginDialog, hidden
// until asked for), the title music (FirstAudio), and the objects kept across scenes.
using System.Runtime.CompilerServices;
using Spine.Unity;
using StandIn;

namespace ExampleHost
{
    static class LoadingFirstScene
    {
        [ModuleInitializer]
        internal static void Register()
        {
            Host.Kept.Add(("SaveGameController", typeof(SaveGameController)));
            Host.Kept.Add(("PayManager", typeof(PayManager)));
            Host.Kept.Add(("AdsVideoController", typeof(AdsVideoController)));
            Host.Kept.Add(("DataControl", typeof(DataControl)));
            Host.Scene("LoadingFirst")
                .Object("LoadingMain", typeof(LoadingMain))
                .Object("FirstAudio", typeof(FirstAudio))
                .InactiveObject("LoginDialog", typeof(LoginDialog))
                .Wire("LoadingMain._dialogLogin", "LoginDialog")
                .Hidden("LoadingMain._txtTap").Label("LoadingMain._txtTap")
                .Hidden("LoadingMain._txtBtn").Label("LoadingMain._txtBtn")
                .Label("LoadingMain._loginBtn")
                .Hidden("LoginDialog._dialogLoading").Label("LoginDialog._dialogLoading")
                .Label("LoginDialog._loginGG").Label("LoginDialog._loginAppStore")
                // The title animation plays once; its Complete handler then loops it and shows the prompts.
                .Setup(() => Host.Get<LoadingMain>()._mainAnim.startingAnimation = "fengmiandonghua");
        }
    }
}

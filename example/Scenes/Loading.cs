// The loading scene "Loading": one hero's picture, name, skills and tip (LoadingController), then Main
// or GamePlay.
using System.Runtime.CompilerServices;

namespace ExampleHost
{
    static class LoadingScene
    {
        [ModuleInitializer]
        internal static void Register()
        {
            Host.Scene("Loading").Object("LoadingController", typeof(LoadingController));
            Host.Sizes["LoadingController._spriteLoading"] = 5;
            Host.Sizes["LoadingController.txtSkills"] = 3;
        }
    }
}

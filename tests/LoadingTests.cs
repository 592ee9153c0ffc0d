// Issue 2: the title scene, logging in (guest; Facebook and Google without a sign-in user) and the
// loading screen, each through the game's classes as the host joins them.
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;
using static GameTests.TestSupport;

namespace GameTests
{
    public class LoadingTests
    {
        /// <summary>
        /// A first start on a fresh profile shows the login button without the dialog, and
        /// StartGame writes isLogin as 0, so the key exists afterwards and the scene changes once
        /// time has run.
        /// </summary>
        [Fact]
        public void TitleFollowsIsLoginAndStartGameRecordsFirstStart()
        {
            // Fresh leaves isLogin unset, which is why the login dialog stays closed on this first
            // load while state 0 opens it on the next one.
            Fresh();
            Load("LoadingFirst");
            Assert.Contains("_versionTxt: Version: <color=red>1.0</color>", Screen());
            Assert.True(Shown("_loginBtn"));
            Assert.False(Shown("LoginDialog"));

            Click("LoadingMain.StartGame");
            Assert.Equal(0, ObscuredPrefs.GetInt("isLogin"));
            Assert.True(ObscuredPrefs.HasKey("isLogin"));
            // The scene change lands only after time advances, so Scene is checked after a short
            // run rather than straight after the click.
            Run(0.1f);
            Assert.Equal("Loading", Scene);

            // The next start: state 0 opens the login dialog by itself; a Facebook login (2) hides the button.
            Load("LoadingFirst");
            Assert.True(Shown("LoginDialog") && Shown("_loginBtn"));
            // Writing 2 and reloading shows that the title reads isLogin on each load.
            ObscuredPrefs.SetInt("isLogin", 2);
            Load("LoadingFirst");
            Assert.False(Shown("_loginBtn"));
            Assert.False(Shown("LoginDialog"));
        }

        [Fact]
        public void TitlePromptsAppearWhenTheTitleAnimationCompletes()
        {
            Fresh();
            Load("LoadingFirst");
            Assert.False(Shown("_txtTap"));
            // At load the prompts are hidden; 1.1 seconds is enough for the title animation to
            // finish and show both.
            Run(1.1f);
            Assert.True(Shown("_txtTap") && Shown("_txtBtn"));
        }

        [Fact]
        public void GuestLoginRecordsStateOneAndGoesToLoading()
        {
            Fresh();
            // isLogin 0 makes the title open the login dialog by itself, so the dialog's buttons
            // can be clicked straight after the load.
            ObscuredPrefs.SetInt("isLogin", 0);
            Load("LoadingFirst");
            Click("LoginDialog.OnclickLogin");
            Run(0.1f);
            Assert.Equal(1, ObscuredPrefs.GetInt("isLogin"));
            Assert.Equal("Loading", Scene);
        }

        [Theory]
        [InlineData("LoginDialog.LoginWithFacebook")]
        [InlineData("LoginDialog.LoginWithGoogle")]
        public void SignInWithoutAUserShowsTheErrorPopupAndStays(string button)
        {
            Fresh();
            ObscuredPrefs.SetInt("isLogin", 0);
            Load("LoadingFirst");
            // Both providers fail the same way, so one theory covers them.
            Click(button);
            Run(0.1f);
            // Single also proves that the error popup is raised exactly once.
            Assert.Equal(("Error", "Login failed! Please check your network connection or contact us!"), Popups.Single());
            Assert.Contains("Popup: Error: Login failed!", Screen());
            Assert.False(Shown("_dialogLoading"));
            Assert.Equal(0, ObscuredPrefs.GetInt("isLogin"));
            Assert.Equal("LoadingFirst", Scene);
        }

        [Theory]
        [InlineData(0, "Main")]
        [InlineData(1, "GamePlay")]
        public void LoadingShowsOneHeroThenGoesOnAfterTwoSeconds(int typeLoading, string next)
        {
            Fresh();
            ObscuredPrefs.SetInt("Tut", 8);   // past the tutorial, which Main would otherwise start at once
            // typeLoading picks the scene that follows the loading screen: 0 leads to Main and 1
            // to GamePlay, as the inline data pairs them.
            LoadingController.typeLoading = typeLoading;
            Load("Loading");
            var screen = Screen();
            // The hero is chosen at random, so the test finds which of the five names is on
            // screen; Single fails if none matches or more than one does.
            var hero = new[] { "Lava", "Tsunami", "Tornado", "Cliff", "Atlas" }
                .Single(h => screen.Contains("_nameElement: NewHero/key_name" + h));
            // Lava's talk and skill keys are spelled Nava, while its name and description keys use
            // Lava.
            var tip = hero == "Lava" ? "Nava" : hero;
            Assert.Contains("_desElement: des_" + hero, screen);
            Assert.Contains("_talkTxt: talk_" + tip, screen);
            Assert.Contains("txtSkills[2]: skill_" + tip + "_3", screen);

            // 1.9 seconds is still short of the two-second wait; another 0.15 brings the total to
            // 2.05 seconds and the scene moves on.
            Run(1.9f);
            Assert.Equal("Loading", Scene);
            Run(0.15f);
            Assert.Equal(next, Scene);
        }
    }
}

// Issue 5: Facebook and Google sign-in (registration and restore) and the cloud save, each through the
// game's classes as the host joins them, against the server stand-in started on a free loopback port.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using CodeStage.AntiCheat.ObscuredTypes;
using Engine = StandIn.Engine;
using GameServer = StandIn.GameServer;
using Xunit;
using static GameTests.TestSupport;

namespace GameTests
{
    public class ServerTests
    {
        // The saved keys that the cloud save uploads and a sign-in restores.
        static readonly string[] StringKeys = { "HeroInfos", "ItemBags", "Mission", "Runes", "StarGamePlay", "SaveSignReward",
            "GiftMap", "UnlockHero", "CounterPart", "Sweep", "TurnOff", "ItemSlots", "CounterPartDay", "SaveSign", "SaveSelectHero" };
        static readonly string[] IntKeys = { "Gold", "Diamond", "Tut", "LevelGamePlay", "Vip", "NextLevel" };

        // A new device (fresh prefs, nobody signed in) that reaches the server and signs in as user.
        static void NewDevice(GameServer server, string user)
        {
            Fresh();
            Environment.SetEnvironmentVariable("SERVER_URL", server.Url);
            Environment.SetEnvironmentVariable("SIGNIN_USER_ID", user);
            SaveGameController.userId = "";
            SaveGameController.block = 0;
        }

        // Signs in from the title; localSave runs once the title is up (after DataControl has checked the save).
        static void SignIn(string button, Action localSave = null)
        {
            Load("LoadingFirst");
            localSave?.Invoke();
            Click("LoadingMain.ShowLoginDialog");
            Click(button);
            Run(0.1f);
        }

        static JsonElement GetUserData(GameServer server, string user)
        {
            using (var client = new HttpClient())
                return JsonDocument.Parse(client.GetStringAsync(server.Url + "/SaveDataUser.php?GetUserData&userID=" + user).Result).RootElement;
        }

        [Theory]
        [InlineData("LoginDialog.LoginWithFacebook", 2)]
        [InlineData("LoginDialog.LoginWithGoogle", 3)]
        public void NewUserSignInRegistersTheLocalSaveThenLoads(string button, int isLogin)
        {
            using (var server = StartServer())
            {
                NewDevice(server, "new-user");
                SignIn(button, () => DataControl.Instance.SetUnlockHero(2));   // a guest's save, as the game writes it
                var heroes = ObscuredPrefs.GetString("HeroInfos");
                var unlocked = ObscuredPrefs.GetString("UnlockHero");
                Assert.Contains("[1,0,1,0,0]", unlocked);
                Assert.Equal("Loading", Scene);
                Assert.Equal(isLogin, ObscuredPrefs.GetInt("isLogin"));
                Assert.Equal("new-user", ObscuredPrefs.GetString("userId"));
                Assert.Equal(heroes, server.Users["new-user"]["HeroInfo"]);
                Assert.Equal(unlocked, server.Users["new-user"]["UnlockHero"]);
                Assert.Empty(Popups);
                Assert.Empty(Engine.Exceptions);
            }
        }

        // A user id with a plus sign reaches the server as it is (escaped in the query).
        [Theory]
        [InlineData("known")]
        [InlineData("known+1")]
        public void KnownUserSignInRestoresEachSavedKeyThenLoads(string user)
        {
            using (var server = StartServer())
            {
                // The first device registers its save.
                NewDevice(server, user);
                SignIn("LoginDialog.LoginWithFacebook", () =>
                {
                    foreach (var key in StringKeys) ObscuredPrefs.SetString(key, key + "-first");
                    for (int i = 0; i < IntKeys.Length; i++) ObscuredPrefs.SetInt(IntKeys[i], 100 + i);
                });
                Assert.Equal("Loading", Scene);
                server.Users[user]["isBlock"] = "1";

                // Another device, with a save of its own, signs in as the same user.
                NewDevice(server, user);
                SignIn("LoginDialog.LoginWithGoogle", () =>
                {
                    foreach (var key in StringKeys) ObscuredPrefs.SetString(key, key + "-second");
                    foreach (var key in IntKeys) ObscuredPrefs.SetInt(key, 9);
                });
                Assert.Equal("Loading", Scene);
                Assert.Equal(3, ObscuredPrefs.GetInt("isLogin"));
                foreach (var key in StringKeys) Assert.Equal(key + "-first", ObscuredPrefs.GetString(key));
                for (int i = 0; i < IntKeys.Length; i++) Assert.Equal(100 + i, ObscuredPrefs.GetInt(IntKeys[i]));
                Assert.Equal(1, SaveGameController.block);
                Assert.Empty(Popups);
            }
        }

        [Fact]
        public void SignInWhenTheServerFailsShowsTheErrorPopupAndStays()
        {
            var server = StartServer();
            server.Stop();
            NewDevice(server, "someone");
            ObscuredPrefs.SetInt("isLogin", 0);
            SignIn("LoginDialog.LoginWithGoogle");
            Assert.Equal(("Error", "Login failed! Please check your network connection or contact us!"), Popups.Single());
            Assert.Equal("LoadingFirst", Scene);
            Assert.Equal(0, ObscuredPrefs.GetInt("isLogin"));
            Assert.False(Shown("_dialogLoading"));
        }

        [Fact]
        public void CloudSaveSendsASignedInPlayersSaveOnEachLoadOfLoading()
        {
            using (var server = StartServer())
            {
                NewDevice(server, "player");
                SignIn("LoginDialog.LoginWithFacebook");
                foreach (int gold in new[] { 1234, 4321 })
                {
                    ObscuredPrefs.SetInt("Gold", gold);
                    ObscuredPrefs.SetString("Runes", "runes" + gold);
                    Load("Loading");
                    Run(0.1f);
                    var data = GetUserData(server, "player");
                    Assert.Equal(gold, data.GetProperty("Gold").GetInt32());
                    Assert.Equal("runes" + gold, data.GetProperty("RuneData").GetString());
                }
                Assert.Empty(Engine.Exceptions);
            }
        }

        // Slip 9#4: the map's hero pick marks "SaveSelectHero" in the form that the cloud save sends and a
        // sign-in restores.
        [Fact]
        public void HeroPickMarkIsCarriedByTheCloudSaveAndRestored()
        {
            using (var server = StartServer())
            {
                NewDevice(server, "picker");
                ObscuredPrefs.SetInt("Tut", 8);   // past the tutorial
                LoadingController.typeLoading = 0;
                SignIn("LoginDialog.LoginWithFacebook");
                Run(2.1f);
                Click("MainControl.ButtonOpenMap");
                Run(0.1f);
                Assert.Equal("Map", Scene);
                Click("MapControl.ButtonLevel1");
                Assert.Equal("1", ObscuredPrefs.GetString("SaveSelectHero"));
                Load("Loading");
                Run(0.1f);
                Assert.Equal("1", GetUserData(server, "picker").GetProperty("SaveSelectHero").GetString());

                NewDevice(server, "picker");
                SignIn("LoginDialog.LoginWithGoogle");
                Assert.Equal("1", ObscuredPrefs.GetString("SaveSelectHero"));
            }
        }

        [Fact]
        public void CloudSaveSendsNothingForAGuest()
        {
            using (var server = StartServer())
            {
                NewDevice(server, null);
                var log = server.Log = new StringWriter();
                Load("LoadingFirst");
                Click("LoadingMain.ShowLoginDialog");
                Click("LoginDialog.OnclickLogin");
                Run(0.1f);
                Assert.Equal("Loading", Scene);
                Assert.Equal("", log.ToString());
            }
        }

        // Slip 9#1: pausing writes the identity and install mode, except in the title scene "LoadingFirst".
        [Fact]
        public void PauseSavesTheInstallModeOutsideTheTitleSceneOnly()
        {
            Fresh();
            SaveGameController._mod = 0;
            Load("LoadingFirst");
            Assert.Equal(1, SaveGameController._mod);
            Engine.Pause(true);
            Assert.Equal(0, ObscuredPrefs.GetInt("mod"));
            Click("LoadingMain.StartGame");
            Run(0.1f);
            Engine.Pause(true);
            Assert.Equal(1, ObscuredPrefs.GetInt("mod"));
        }
    }
}

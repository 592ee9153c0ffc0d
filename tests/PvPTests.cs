// Issue 8: PvP, from the Main scene's PvP panels to the fight in GamePlay, against the server
// stand-in; the player and a rival are registered in the stand-in by each test itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using ExampleHost;
using StandIn;
using UnityEngine;
using Xunit;
using static GameTests.TestSupport;

namespace GameTests
{
    public class PvPTests : IDisposable
    {
        const string Me = "pvp-me", RivalId = "pvp-rival";
        GameServer server;
        readonly StringWriter requests = new StringWriter();

        // PvP state is the session's (static): no fight is left pending for the next test.
        public void Dispose()
        {
            DataControl.Instance.isPvP = 0;
            server?.Dispose();
        }

        static DataControl Data => DataControl.Instance;
        static bool Said(string term) => TestSupport.Popups.Any(p => p.Message == term);
        static T[] All<T>() => Engine.Objects.Where(Engine.IsActive).SelectMany(Engine.Components).OfType<T>().Where(c => c != null).ToArray();

        // The player (past the tutorials, at the given level, logged in as Me) arrives in Main from
        // the title, with the server stand-in running.
        void Hub(int level = 16, Action set = null)
        {
            Fresh();
            server = StartServer();
            server.Log = requests;
            ObscuredPrefs.SetString("userId", Me);
            ObscuredPrefs.SetString("userName", "");
            ObscuredPrefs.SetInt("Tut", 8);
            ObscuredPrefs.SetInt("LevelGamePlay", level);
            set?.Invoke();
            Load("LoadingFirst");
            Load("Main");
        }

        // A player registered in the stand-in with this game's own save, as its client would upload it.
        PvPPlayer Register(string id, string name, string country, int rank1, int rank2, PvPData pick)
        {
            var player = new PvPPlayer
            {
                UserID = id, UserName = name, Country = country, Rank = new[] { rank1, rank2 },
                ItemData = JsonUtility.ToJson(Data.GetHeroSlotObject()), RuneData = JsonUtility.ToJson(Data.GetRune()),
                SkillData = JsonUtility.ToJson(Data.GetObjectHeroInfo()), PvPData = JsonUtility.ToJson(pick),
            };
            server.Players[id] = player;
            return player;
        }

        static PvPData Pick(int hero1, int power1, int hero2a = 0, int hero2b = 1, int power2a = 0, int power2b = 0) => new PvPData
        {
            heroIDPickMode1 = hero1, levelHeroPickMode1 = 1, powerHeroPickMode1 = power1,
            heroIDPickMode2 = new[] { hero2a, hero2b }, levelHeroPickMode2 = new[] { 1, 1 }, powerHeroPickMode2 = new[] { power2a, power2b },
        };

        PvPPlayer Rival(int rank1 = 1, int rank2 = 1) => Register(RivalId, "Rival", "FR", rank1, rank2, Pick(2, 999, 1, 3, 500, 600));

        // Opens the PvP entry and presses the mode's button.
        static void Enter(int mode)
        {
            Click("TopControl.ButtonOpenPanelSelectPvP");
            Click(mode == 1 ? "PvPManager.Button1vs1" : "PvPManager.Button2vs2");
            Run(0.2f);
        }

        // The player is already in the mode (registered by the stand-in at the given rank) and opens it.
        void Arena(int mode, int myRank1, int myRank2, Action set = null)
        {
            Hub(16, () => { Data.SetUnlockHero(1); set?.Invoke(); });
            Register(Me, "Me", "DE", myRank1, myRank2, Data.GetPvP_Mode());
            Enter(mode);
        }

        // ---- 1. entry ----

        [Fact]
        public void EntryNeedsLevelSixteenThenRegistersTheNewPlayerWithTheGeoCountry()
        {
            Hub(15);
            Click("TopControl.ButtonOpenPanelSelectPvP");
            Assert.True(Said("pvp_condition_join"));
            Assert.Empty(All<PvPManager>());

            Hub();
            Rival();
            Enter(1);
            var entry = Host.Get<PvPManager>();
            Assert.True(Engine.IsActive(entry.panelRegister));
            entry.nameFieldText.text = " a b ";
            Click("PvPManager.ButtonRegister");
            Assert.True(Said("pvp_dialog_register_input_field"));
            Assert.False(server.Players.ContainsKey(Me));

            entry.nameFieldText.text = "Newcomer";
            Click("PvPManager.ButtonRegister");
            Run(0.3f);
            var me = server.Players[Me];
            Assert.Equal("Newcomer", me.UserName);
            Assert.Equal(new[] { 2, 0 }, me.Rank);
            Assert.Matches("^[A-Z]{2}$", me.Country);
            Assert.EndsWith("/Flags/" + me.Country + ".png", me.Flag);   // both from the geo look-up
            Assert.Equal(0, JsonUtility.FromJson<PvPData>(me.PvPData).heroIDPickMode1);
            Assert.Single(All<PvPSelectEnemy_Mode_1>());                  // the entry goes on to the opponents
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TwoVersusTwoNeedsTwoHeroesAndRegistersTheFirstTwo()
        {
            Hub();
            Rival();
            Enter(2);
            Assert.True(Said("pvp_you_have_to_enough_2_hero"));
            Assert.DoesNotContain("GetUser", requests.ToString());

            Data.SetUnlockHero(3);
            Click("PvPManager.Button2vs2");
            Run(0.2f);
            Host.Get<PvPManager>().nameFieldText.text = "Pair";
            Click("PvPManager.ButtonRegister");
            Run(0.3f);
            var me = server.Players[Me];
            Assert.Equal(new[] { 0, 2 }, me.Rank);
            Assert.Equal(new[] { 0, 3 }, JsonUtility.FromJson<PvPData>(me.PvPData).heroIDPickMode2);
            Assert.Single(All<PvPSelectEnemy_Mode_2>());
        }

        [Fact]
        public void ABlockedPlayerIsRefused()
        {
            Hub();
            Rival();
            Register(Me, "Me", "DE", 2, 0, Pick(0, 100));
            server.Users[Me] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["isBlock"] = "1" };
            Enter(1);
            Assert.True(Said("pvp_block"));
            Assert.Empty(All<PvPSelectEnemy_Mode_1>());
        }
    }
}

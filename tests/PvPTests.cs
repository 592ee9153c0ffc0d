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
    /// <summary>
    /// xUnit makes a new instance for each test and calls Dispose after it. Each test's server and
    /// request log therefore stay its own, while DataControl's static PvP flag is reset in Dispose.
    /// </summary>
    public class PvPTests : IDisposable
    {
        const string Me = "pvp-me", RivalId = "pvp-rival";
        /// <summary>
        /// Replaced on each Hub call, so a test that calls Hub twice runs its second part against a
        /// fresh server.
        /// </summary>
        GameServer server;
        /// <summary>
        /// Each request the server serves is written here. Tests search the log for request names
        /// such as GetUser and for the flag images fetched.
        /// </summary>
        readonly StringWriter requests = new StringWriter();

        // PvP state is the session's (static): no fight is left pending for the next test.
        public void Dispose()
        {
            DataControl.Instance.isPvP = 0;
            // The server is null when a test failed before its first Hub call.
            server?.Dispose();
        }

        static DataControl Data => DataControl.Instance;
        /// <summary>
        /// True when a popup with this message key was shown at any point in the test.
        /// </summary>
        static bool Said(string term) => TestSupport.Popups.Any(p => p.Message == term);
        // A field of either mode's class (the two hold the same fields).
        static T Field<T>(Component panel, string name) => (T)panel.GetType().GetField(name).GetValue(panel);
        /// <summary>
        /// Collects components of type T on active objects only, so a panel counts just while it is
        /// open. For example, All&lt;PvPSelectEnemy_Mode_1&gt;() is empty when the opponents panel
        /// was never opened.
        /// </summary>
        static T[] All<T>() => Engine.Objects.Where(Engine.IsActive).SelectMany(Engine.Components).OfType<T>().Where(c => c != null).ToArray();

        // The player (past the tutorials, at the given level, logged in as Me) arrives in Main from
        // the title, with the server stand-in running.
        void Hub(int level = 16, Action set = null)
        {
            Fresh();
            server?.Dispose();
            // The server starts before the title loads, so the game's first requests already reach
            // it.
            server = StartServer();
            server.Log = requests;
            ObscuredPrefs.SetString("userId", Me);
            // No name is saved, so a new player's name has to come from the register panel.
            ObscuredPrefs.SetString("userName", "");
            ObscuredPrefs.SetInt("Tut", 8);
            ObscuredPrefs.SetInt("LevelGamePlay", level);
            // set runs after these prefs and before LoadingFirst, so whatever it saves is in place
            // when the title scene reads the save.
            set?.Invoke();
            Load("LoadingFirst");
            Load("Main");
        }

        // A player registered in the stand-in with this game's own save, as its client would upload it.
        PvPPlayer Register(string id, string name, string country, int rank1, int rank2, PvPData pick)
        {
            // The uploads are serialized from the save at the moment Register is called. A change
            // to the save made later does not reach this player unless the entry's strings are
            // replaced, as Arena's callbacks do.
            var player = new PvPPlayer
            {
                UserID = id, UserName = name, Country = country, Rank = new[] { rank1, rank2 },
                ItemData = JsonUtility.ToJson(Data.GetHeroSlotObject()), RuneData = JsonUtility.ToJson(Data.GetRune()),
                SkillData = JsonUtility.ToJson(Data.GetObjectHeroInfo()), PvPData = JsonUtility.ToJson(pick),
            };
            // A player already registered under the same id is overwritten.
            server.Players[id] = player;
            return player;
        }

        /// <summary>
        /// Hero ids count from 0, and each picked hero is at level 1. The powers are what the
        /// panels display: Pick(0, 100, 0, 1, 100, 110) shows as 100 in 1 vs 1 and as 100 &amp; 110
        /// in 2 vs 2.
        /// </summary>
        static PvPData Pick(int hero1, int power1, int hero2a = 0, int hero2b = 1, int power2a = 0, int power2b = 0) => new PvPData
        {
            heroIDPickMode1 = hero1, levelHeroPickMode1 = 1, powerHeroPickMode1 = power1,
            heroIDPickMode2 = new[] { hero2a, hero2b }, levelHeroPickMode2 = new[] { 1, 1 }, powerHeroPickMode2 = new[] { power2a, power2b },
        };

        /// <summary>
        /// The rival fights with hero 2 at power 999 in 1 vs 1, and with heroes 1 and 3 at 500 and
        /// 600 in 2 vs 2.
        /// </summary>
        PvPPlayer Rival(int rank1 = 1, int rank2 = 1) => Register(RivalId, "Rival", "FR", rank1, rank2, Pick(2, 999, 1, 3, 500, 600));

        // Opens the PvP entry and presses the mode's button.
        static void Enter(int mode)
        {
            Click("TopControl.ButtonOpenPanelSelectPvP");
            Click(mode == 1 ? "PvPManager.Button1vs1" : "PvPManager.Button2vs2");
            // 0.2 s lets the server's answer arrive and the mode's panel open.
            Run(0.2f);
        }

        // The player is in the mode already (registered in the stand-in, heroes 0 and 1 unlocked and
        // picked) and opens it, with the rival ranked as given.
        void Arena(int mode, int myRank1, int myRank2, int rivalRank1 = 1, int rivalRank2 = 1, Action<PvPPlayer> me = null, Action<PvPPlayer> rival = null)
        {
            Hub(16, () => Data.SetUnlockHero(1));
            var theRival = Rival(rivalRank1, rivalRank2);
            // The callbacks edit the registered entries before Enter, so the server answers with
            // the changed data from the first request on.
            rival?.Invoke(theRival);
            var mine = Register(Me, "Me", "DE", myRank1, myRank2, Pick(0, 100, 0, 1, 100, 110));
            me?.Invoke(mine);
            Enter(mode);
        }

        /// <summary>
        /// The prefix that addresses buttons on the mode's opponents panel.
        /// </summary>
        static string Panel(int mode) => mode == 1 ? "PvPSelectEnemy_Mode_1" : "PvPSelectEnemy_Mode_2";

        // ---- 1. entry ----

        [Fact]
        public void EntryNeedsLevelSixteenThenRegistersTheNewPlayerWithTheGeoCountry()
        {
            // Below level 16 the entry is refused with a popup, and no PvP panel opens.
            Hub(15);
            Click("TopControl.ButtonOpenPanelSelectPvP");
            Assert.True(Said("pvp_condition_join"));
            Assert.Empty(All<PvPManager>());

            // The second Hub restarts the server. The rival is registered first so the newcomer's
            // ranks follow it.
            Hub();
            Rival();
            Click("TopControl.ButtonOpenPanelSelectPvP");
            var entry = Host.Get<PvPManager>();
            Assert.False(Engine.IsActive(entry.panelRegister));
            Click("PvPManager.Button1vs1");
            Run(0.2f);
            Assert.True(Engine.IsActive(entry.panelRegister));
            // The name " a b " is refused with a popup, and no player is written to the server.
            entry.nameFieldText.text = " a b ";
            Click("PvPManager.ButtonRegister");
            Assert.True(Said("pvp_dialog_register_input_field"));
            Assert.False(server.Players.ContainsKey(Me));

            entry.nameFieldText.text = "Newcomer";
            Click("PvPManager.ButtonRegister");
            Run(0.3f);
            var me = server.Players[Me];
            Assert.Equal("Newcomer", me.UserName);
            // The rival holds rank 1 in 1 vs 1, so the newcomer gets rank 2 there and 0 in the
            // mode it has not entered.
            Assert.Equal(new[] { 2, 0 }, me.Rank);
            Assert.Matches("^[A-Z]{2}$", me.Country);
            Assert.EndsWith("/Flags/" + me.Country + ".png", me.Flag);   // both from the geo look-up
            // Only hero 0 is unlocked on this save, so it becomes the 1 vs 1 pick.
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
            // With a single hero unlocked, 2 vs 2 is refused by a popup before any GetUser request
            // is sent.
            Assert.True(Said("pvp_you_have_to_enough_2_hero"));
            Assert.DoesNotContain("GetUser", requests.ToString());

            // Unlocking hero 3 makes two heroes, so registration picks 0 and 3. The ranks read 0
            // in 1 vs 1 and 2 in 2 vs 2, behind the rival.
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

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void APlayerOfOneModeJoinsTheOtherWhenItOpensIt(int mode)
        {
            Hub(16, () => Data.SetUnlockHero(1));
            Rival();
            // The player holds rank 3 in the other mode and 0 in this one. Opening this mode joins
            // it behind the rival, so in mode 1 the ranks 0, 3 become 2, 3.
            Register(Me, "Me", "DE", mode == 1 ? 0 : 3, mode == 1 ? 3 : 0, Pick(0, 100, 0, 1, 100, 110));
            Enter(mode);
            Run(0.3f);
            Assert.Equal(mode == 1 ? new[] { 2, 3 } : new[] { 3, 2 }, server.Players[Me].Rank);
            Assert.Contains("nameUserText[0]: Rival", Screen());
        }

        [Fact]
        public void ABlockedPlayerIsRefused()
        {
            Hub();
            Rival();
            Register(Me, "Me", "DE", 2, 0, Pick(0, 100));
            // The server's user record carries isBlock set to "1", with its keys matched ignoring
            // case.
            server.Users[Me] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["isBlock"] = "1" };
            Enter(1);
            // The block popup shows and the opponents panel never opens.
            Assert.True(Said("pvp_block"));
            Assert.Empty(All<PvPSelectEnemy_Mode_1>());
        }

        // ---- 2. opponents ----

        [Theory]
        [InlineData(1, "rankUserText[0]: 5", "powerUserText[0]: 999", "myPowerText: 100")]
        [InlineData(2, "rankUserText[0]: 1", "powerUserText[1]: 600", "myPowerText: 100 & 110")]
        public void OpponentsShowRankPowerAndFlagAndEachFightSpendsEnergyAndRefreshesThem(int mode, string rank, string power, string mine)
        {
            // The rival is 5th in mode 1 and 1st in mode 2, so its rank row reads 5 or 1. The
            // powers come from the picks: 999 for the 1 vs 1 hero, and 600 for the second 2 vs 2
            // hero.
            Arena(mode, 6, 2, rivalRank1: 5);
            var screen = Screen();
            Assert.Contains("nameUserText[0]: Rival", screen);
            Assert.Contains(rank, screen);
            Assert.Contains(power, screen);
            Assert.Contains(mine, screen);
            Assert.Contains("myEnergyText: 5/5", screen);
            Assert.Contains("GET /Flags/FR.png", requests.ToString());
            // The flag image is named flag[0] in 1 vs 1 and flagImage[0] in 2 vs 2. A sprite on it
            // shows the downloaded flag was applied.
            var flag = Host.Named("flag" + (mode == 1 ? "" : "Image") + "[0]");
            Assert.True(Engine.IsActive(flag) && flag.GetComponent<UnityEngine.UI.Image>().sprite != null);
            Assert.Equal(new[] { 0 }, Data.lstPvP);                       // the first opponent is picked

            // A newcomer joins: the same list until a fight asks for a fresh one.
            Register("pvp-third", "Third", "IT", 7, 3, Pick(1, 50, 2, 4, 50, 60));
            // Closing and reopening reuses the opponent list already fetched, so the newly
            // registered player is absent.
            Click(Panel(mode) + ".ButtonClose");
            Enter(mode);
            Assert.DoesNotContain("Third", Screen());

            // The fight takes one energy on the server, 5 down to 4. The scene moves to Loading
            // with isPvP set to the mode.
            Click(Panel(mode) + ".ButtonStartGame");
            Run(0.2f);
            Assert.Equal(4, server.Players[Me].Energy);
            Assert.Equal(("Loading", mode, 1), (Scene, Data.isPvP, LoadingController.typeLoading));
            // isPvP is cleared and Main is reloaded so the fight is not entered. Reopening the
            // mode now fetches a fresh list, in which Third fills the second row.
            Data.isPvP = 0;
            Load("Main");
            Enter(mode);
            screen = Screen();
            Assert.Contains("nameUserText[1]: Third", screen);
            Assert.Contains("myEnergyText: 4/5", screen);
            Assert.Empty(Engine.Exceptions);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void AFightNeedsEnergyAndARefillCostsFiftyDiamonds(int mode)
        {
            // The player's server entry starts at 0 energy, so the fight is refused.
            Arena(mode, 2, 2, me: p => p.Energy = 0);
            Click(Panel(mode) + ".ButtonStartGame");
            Assert.True(Said("pvp_you_have_to_energy"));

            // 49 diamonds is one short of the refill's 50, so the server energy stays 0.
            ObscuredPrefs.SetInt("Diamond", 49);
            Click(Panel(mode) + ".ButtonOpenDialogBuyEnergy");
            Click(Panel(mode) + ".ButtonYesInBuyEnergy");
            Run(0.2f);
            Assert.True(Said("pvp_not_enough_diamond"));
            Assert.Equal(0, server.Players[Me].Energy);

            // With 60 diamonds the refill succeeds: 60 − 50 = 10 diamonds are left, energy is back
            // at 5, and a fight then starts.
            ObscuredPrefs.SetInt("Diamond", 60);
            Click(Panel(mode) + ".ButtonYesInBuyEnergy");
            Run(0.2f);
            Assert.True(Said("pvp_buy_energy_is_success"));
            Assert.Equal(5, server.Players[Me].Energy);
            Assert.Equal(10, Data.GetDiamond());
            Assert.Contains("myEnergyText: 5/5", Screen());
            Click(Panel(mode) + ".ButtonStartGame");
            Run(0.2f);
            Assert.Equal("Loading", Scene);
        }

        // ---- 3. formation ----

        [Theory]
        [InlineData(1, "PvPSelectHero_Mode_1.ButtonHero2", new[] { 1 })]
        [InlineData(2, "PvPSelectHero_Mode_2.ButtonHero3", new[] { 1, 2 })]
        public void TheFormationIsPickedAmongUnlockedHeroesAndSavedToTheServer(int mode, string button, int[] picked)
        {
            Arena(mode, 2, 2);
            // Hero 2 is unlocked alongside 0 and 1, so hero 3 stays locked: its power text is
            // hidden and its price shows.
            Data.SetUnlockHero(2);
            Click(Panel(mode) + ".ButtonOpenSelectHero");
            Run(0.1f);
            var screen = Screen();
            // Hero 1's power is rebuilt the way the panel shows it: the summed stats are passed to
            // getFightValue in the order 1, 2, 0, 3.
            var stats = HeroRecipe.Instance.SumValueIndexHero(1);
            var power = (int)HeroRecipe.Instance.getFightValue(stats[1], stats[2], stats[0], stats[3], 3);   // three skills at level 1
            Assert.Contains("powerText[1]: pvp_btn_power: " + power, screen);
            var heroes = mode == 1 ? (Component)Host.Get<PvPSelectHero_Mode_1>() : Host.Get<PvPSelectHero_Mode_2>();
            Assert.False(Engine.IsActive(Field<UnityEngine.UI.Text[]>(heroes, "powerText")[3].gameObject));   // locked: its price shows
            Assert.True(Engine.IsActive(Field<GameObject[]>(heroes, "priceHeroObject")[3]));

            // Buttons count from 1 and hero ids from 0. ButtonHero2 picks hero 1 in 1 vs 1, and in
            // 2 vs 2 ButtonHero3 adds hero 2, giving 1 and 2.
            Click(button);
            // Closing the hero panel saves the formation to the server and shows the success
            // popup.
            Click((mode == 1 ? "PvPSelectHero_Mode_1" : "PvPSelectHero_Mode_2") + ".ButtonClose");
            Run(0.2f);
            var saved = JsonUtility.FromJson<PvPData>(server.Players[Me].PvPData);
            Assert.Equal(picked, mode == 1 ? new[] { saved.heroIDPickMode1 } : saved.heroIDPickMode2);
            Assert.True(Said("pvp_success"));
            // The opponents panel then shows the new power; in 2 vs 2 it is followed by " & " and
            // the second hero's power.
            Assert.Contains("myPowerText: " + (mode == 1 ? power.ToString() : power + " & "), Screen());
        }

        // ---- 4. the fight ----

        // The attacker's hit box touches each target (Unity's trigger message), then its skeleton raises
        // the "DamageScale" event: the hit lands 0.1 s later.
        static void Hit(Component attacker, GameObject redBox, IEnumerable<GameObject> targets, string scale = "1")
        {
            // The targets are copied first, so the loop does not enumerate a list that the hits
            // may change.
            foreach (var target in targets.ToList())
                Engine.Send(redBox.GetComponent<PlayerRedBox>(), "OnTriggerEnter2D", target.GetComponent<Collider2D>());
            SpineClock.RaiseEvent(attacker.GetComponent<Spine.Unity.SkeletonAnimation>().state, "DamageScale", 0, scale);
            // 0.15 s covers the 0.1 s delay before the hit lands.
            Run(0.15f);
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(2, false)]
        public void TheRivalBuiltFromItsUploadFightsByItselfAndTheResultGoesToTheServer(int mode, bool win)
        {
            // The rival is 5th in 1 vs 1 and 1st in 2 vs 2, the player 6th and 2nd; the rival uploaded
            // heroes of level 2, a rune of level 2 and 100 health on each hero's first slot.
            Arena(mode, 6, 2, rivalRank1: 5, rivalRank2: 1, rival: r =>
            {
                // The edits are made on copies read from the player's save, and only the rival's
                // uploads are overwritten with them.
                var slots = Data.GetHeroSlotObject();
                foreach (var hero in slots.lstItemSlots) hero.lstSlot[0].healthItem = 100;
                var info = Data.GetObjectHeroInfo();
                foreach (var hero in info.lstInfo) hero.level = 2;
                var runes = Data.GetRune();
                runes.level[0] = 2;
                (r.ItemData, r.SkillData, r.RuneData) = (JsonUtility.ToJson(slots), JsonUtility.ToJson(info), JsonUtility.ToJson(runes));
            });
            Click(Panel(mode) + ".ButtonStartGame");
            // 2.5 s carries the load into GamePlay. The mode is then held by the game's controller
            // while DataControl's flag is back at 0.
            Run(2.5f);
            Assert.Equal("GamePlay", Scene);
            var ui = Host.Get<UIGamePlayController>();
            Assert.Equal((mode, 0), (ui.isPvP, Data.isPvP));
            var rivals = All<PvPPlayerControl>();
            var heroes = All<PlayerControl>();
            // Index is hero id + 1. The rival's hero 2 is index 3 in 1 vs 1, and its heroes 1 and
            // 3 are 2 and 4 in 2 vs 2. The player's heroes 0 and 1 are indexes 1 and 2.
            Assert.Equal(mode == 1 ? new[] { 3 } : new[] { 2, 4 }, rivals.Select(r => r.Index));
            Assert.Equal(mode == 1 ? new[] { 1 } : new[] { 1, 2 }, heroes.Select(h => h.Index));
            // Max health is the hero's naked HP at level 2, plus 100 from its first slot, plus the
            // level-2 rune's HP. A match shows that each of the three uploads was read.
            foreach (var r in rivals)
                Assert.Equal((int)HeroRecipe.Instance.getNakedHP(r.Index - 1, 2, 0) + 100 + HeroRecipe.Instance.RuneHPValue(2), r.maxHealthPlayer);

            // It walks up to the player's hero and attacks by itself.
            var rival = rivals[0];
            float from = rival.transform.position.x;
            // The rival gets up to 10 s to start attacking. By then it must have moved more than
            // one unit left, towards the player's side.
            RunUntil(() => rival.isAttacking, 10);
            Assert.True(rival.transform.position.x < from - 1);
            Assert.False(Host.Get<PvPGameManager>().isWin);

            // Up to 300 blows are struck, each on every live target of the other side, until that
            // side is empty.
            if (win)
                for (int i = 0; i < 300 && ui.lstEnemy.Count > 0; i++) Hit(heroes[0], heroes[0].redBox, ui.lstEnemy);
            else
                for (int i = 0; i < 300 && ui.lstTrooper.Count > 0; i++) Hit(rival, rival.redBox, ui.lstTrooper);
            // 3.5 s lets the end of the fight play out before its panel shows.
            Run(3.5f);
            Assert.True(Shown(win ? "panelWin" : "panelGameOver"));
            Assert.True(Shown(win ? "buttonWinObject[3]" : "buttonLoseObject[2]"));
            // ChangeRank names the rival by its rank in the fight's mode (issue 9 #5: mode 2 sent the mode-1 rank).
            var battle = server.Battles.Single();
            Assert.Equal((mode - 1, win ? 1 : 0, Me, RivalId), (battle.Mode, battle.Victory, battle.Attacker.UserID, battle.Defender.UserID));
            // Winning against the 5th-ranked rival gives the player rank 5 in 1 vs 1. The loss in
            // 2 vs 2 leaves the ranks at 6 and 2.
            Assert.Equal(win ? new[] { 5, 2 } : new[] { 6, 2 }, server.Players[Me].Rank);
            Assert.Empty(Engine.Exceptions);
        }

        // The rival uploaded skill levels of 5 and a regeneration of 100000 on its hero's first slot.
        [Fact]
        public void TheRivalUsesItsOwnSkillLevelsHealsKeepsItsMaxHealthAndTakesTheBlowsDamage()
        {
            Arena(1, 6, 2, rivalRank1: 5, rival: r =>
            {
                // The regeneration is placed on slot 0 of hero 2, the hero the rival picks in 1 vs
                // 1.
                var slots = Data.GetHeroSlotObject();
                (slots.lstItemSlots[2].lstSlot[0].randomName1, slots.lstItemSlots[2].lstSlot[0].randomProperty1) = ("1", 100000);
                var info = Data.GetObjectHeroInfo();
                foreach (var hero in info.lstInfo) hero.levelSkill1 = hero.levelSkill2 = hero.levelSkill3 = 5;
                (r.ItemData, r.SkillData) = (JsonUtility.ToJson(slots), JsonUtility.ToJson(info));
            });
            Click(Panel(1) + ".ButtonStartGame");
            Run(2.5f);
            var ui = Host.Get<UIGamePlayController>();
            var rival = All<PvPPlayerControl>().Single();
            var hero = All<PlayerControl>().Single();
            // Skill 3 at level 5 scales the rival's base damage as HeroRecipe computes it.
            // DamageSkill counts from 0, so skill 3 is at index 2.
            Assert.Equal(HeroRecipe.Instance.getSkillDamage(3, rival.damagePlayer, 5), rival.DamageSkill[2]);

            float max = rival.maxHealthPlayer;
            Hit(hero, hero.redBox, ui.lstEnemy);
            Assert.Equal(max, rival.healthNow);                  // healed back at once
            Hit(hero, hero.redBox, ui.lstEnemy);                 // while the heal's bar still fills
            // Healing must not raise the max health, checked within a float tolerance of 0.01.
            Assert.InRange(rival.maxHealthPlayer, max - 0.01f, max + 0.01f);
            hero.healthNow = 1e9f;                               // the rival's blow of a thousand times its damage,
            (hero.armorPlayer, rival.xuyenGiap) = (1e9f, 1000);  // piercing the hero's armour at every draw
            Hit(rival, rival.redBox, ui.lstTrooper, "1000");
            // A blow at scale 1000 through fully pierced armour must take more than 100 times the
            // rival's base damage from the hero.
            Assert.True(1e9f - hero.healthNow > 100 * rival.damagePlayer);
            Hit(hero, hero.redBox, ui.lstEnemy, "1000");         // a blow of a thousand times the damage
            Assert.Empty(ui.lstEnemy);
            Assert.Empty(Engine.Exceptions);
        }

        // ---- 5. leaderboards ----

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void TheLeaderboardListsPlayersInRankOrderWithTheTopThreeInYellowAndTheOwnPlace(int mode)
        {
            // The ranks are First 1, Rival 2, Third 3 and the player 4. They are the same in both
            // modes, so both boards list the same order.
            Arena(mode, 4, 4, rivalRank1: 2, rivalRank2: 2);
            Register("pvp-first", "First", "IT", 1, 1, Pick(1, 11, 1, 2, 11, 12));
            Register("pvp-third", "Third", "ES", 3, 3, Pick(2, 33, 2, 3, 33, 34));
            Click(Panel(mode) + ".ButtonLeaderboard");
            Run(0.2f);
            string[] names;
            Color[] colors;
            if (mode == 1)
            {
                var rows = All<TopRank>();
                names = rows.Select(r => r.nameText.text).ToArray();
                colors = rows.Select(r => r.nameText.color).ToArray();
                // 1 vs 1 rows show each player's single power in rank order: 11, 999, 33, 100.
                Assert.Equal(new[] { "11", "999", "33", "100" }, rows.Select(r => r.powerText.text));
            }
            else
            {
                var rows = All<TopRankMode2>();
                names = rows.Select(r => r.nameText.text).ToArray();
                colors = rows.Select(r => r.nameText.color).ToArray();
                // 2 vs 2 rows show two powers each, so the first two rows give First's 11 and 12
                // and then the rival's 500 and 600.
                Assert.Equal(new[] { "11", "12", "500", "600" }, rows.Take(2).SelectMany(r => r.powerText.Select(t => t.text)));
            }
            Assert.Equal(new[] { "First", "Rival", "Third", "Me" }, names);
            // The three top names are yellow and the player's fourth row is not. rankText shows
            // the player's own rank of 4.
            Assert.Equal(3, colors.Count(c => c.Equals(Color.yellow)));
            Assert.NotEqual(Color.yellow, colors[3]);
            Assert.Contains("rankText: 4", Screen());
            Assert.Contains("GET /Flags/ES.png", requests.ToString());
        }

        // ---- 6. history ----

        [Theory]
        [InlineData(1, "pvp_btn_power: 999", "pvp_btn_power: 100")]
        [InlineData(2, "pvp_history_power_2: 600", "pvp_history_power_2: 110")]
        public void TheHistoryShowsEachBattleWithBothSidesAndItsResult(int mode, string rivalPower, string myPower)
        {
            Arena(mode, 2, 2);
            // Side copies a registered player into a battle record, with the rank held at that
            // battle.
            BattleSide Side(string id, int rank) { var p = server.Players[id]; return new BattleSide { UserID = id, UserName = p.UserName, Country = p.Country, SkillData = p.SkillData, PvPData = p.PvPData, Rank = rank }; }
            server.Battles.Add(new Battle { Id = 1, Mode = mode - 1, Victory = 1, Attacker = Side(Me, 2), Defender = Side(RivalId, 1) });
            server.Battles.Add(new Battle { Id = 2, Mode = mode - 1, Victory = 1, Attacker = Side(RivalId, 2), Defender = Side(Me, 1) });
            // Battle 3 belongs to the other mode, since 2 − mode is 1 for mode 1 and 0 for mode 2,
            // so it must not be listed.
            server.Battles.Add(new Battle { Id = 3, Mode = 2 - mode, Victory = 1, Attacker = Side(Me, 2), Defender = Side(RivalId, 1) });
            Click(Panel(mode) + ".ButtonHistory");
            Run(0.2f);

            // Newest first: the rival attacked and won (the rival on the left), then the player won.
            var rows = Engine.Objects.Where(Engine.IsActive).SelectMany(Engine.Components)
                .Where(c => c is FrameHistory || c is FrameHistoryMode2).ToArray();
            Assert.Equal(2, rows.Length);
            string[] Texts(Component row, string name) => Field<UnityEngine.UI.Text[]>(row, name).Select(t => t.text).ToArray();
            // Each row names the player as pvp_you with the attacker on the left. Battle 2, the
            // newest, therefore puts the rival first.
            Assert.Equal(new[] { "Rival", "pvp_you" }, Texts(rows[0], "userNameText"));
            Assert.Equal(new[] { "pvp_you", "Rival" }, Texts(rows[1], "userNameText"));
            // Both rows show the rival's and the player's powers in the mode's own format.
            Assert.All(rows, row => Assert.Contains(rivalPower, Texts(row, "powerText")));
            Assert.All(rows, row => Assert.Contains(myPower, Texts(row, "powerText")));
            // The result picture: [0] lost, [1] won.
            Assert.Same(Field<Sprite[]>(rows[0], "sprResult")[0], Field<UnityEngine.UI.Image>(rows[0], "resultImage").sprite);
            Assert.Same(Field<Sprite[]>(rows[1], "sprResult")[1], Field<UnityEngine.UI.Image>(rows[1], "resultImage").sprite);
            Assert.Contains("GET /Flags/FR.png", requests.ToString());
        }

        // ---- 7. rank rewards ----

        [Theory]
        [InlineData(1, "PvPReward_Mode_1", 200)]
        [InlineData(2, "PvPReward_Mode_2", 250)]
        public void TheRankRewardIsClaimedOnceAndRefusedWhenTheServerSaysNo(int mode, string panel, int diamonds)
        {
            // At rank 2 the reward is 200 diamonds in 1 vs 1 and 250 in 2 vs 2, all of which reach
            // the empty diamond count.
            Arena(mode, 2, 2);
            Click(Panel(mode) + ".ButtonReward");
            Run(0.1f);
            Assert.Contains("myRankText: 2", Screen());
            Assert.Contains("myRewardNumberText: " + diamonds, Screen());
            Assert.True(Shown("buttonReceiveReward"));
            Click(panel + ".ButtonReceive");
            Run(0.2f);
            Assert.Equal(diamonds, Data.GetDiamond());
            Assert.True(Shown("panelDialogFree"));
            // The server records today as the mode's claim, at index mode − 1.
            Assert.Equal(GameServer.Today, server.Players[Me].RewardClaimed[mode - 1]);

            // A second claim on the same day is refused by the server with a popup. No diamonds
            // are paid and the reward panel closes.
            Click(Panel(mode) + ".ButtonReward");
            Run(0.1f);
            Click(panel + ".ButtonReceive");
            Run(0.2f);
            Assert.True(Said("pvp_reward_fail"));
            Assert.Equal(diamonds, Data.GetDiamond());
            Assert.Empty(All<PvPReward_Mode_1>().Concat<Component>(All<PvPReward_Mode_2>()));
        }
    }
}

// Issue 6: the level map (stage pages, the level panel, the hero pick, star gifts, starting a level),
// the bonus maps, the sweep and the map's shops, each entered from the Main scene and run through the
// game's classes as the host joins them.
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using ExampleHost;
using StandIn;
using Xunit;
using static GameTests.TestSupport;

namespace GameTests
{
    public class MapTests
    {
        /// <summary>
        /// The map's controller is looked up from the host on every use, so after each OpenMap it
        /// is the instance from the newly loaded Map scene, not one kept from an earlier load.
        /// </summary>
        static MapControl Map => Host.Get<MapControl>();
        static DataControl Data => DataControl.Instance;

        // A player past the tutorial, on a fresh start of the game (no heroes picked yet), with the
        // objects kept from the title scene.
        static void Player()
        {
            // Fresh comes first so that the prefs written after it are not wiped. Tut at 8 puts
            // the player past the tutorial, so the map buttons can be pressed directly.
            Fresh();
            ObscuredPrefs.SetInt("Tut", 8);
            // The hero pick sits on a static asset that outlives scene loads. It is emptied here
            // so a pick left by an earlier test does not come preselected on the level panel.
            MainScene.SelectHeroAsset.lstSelectHero.Clear();
            Load("LoadingFirst");
        }

        // Main, then the map (mapIndex 0) or the bonus maps (mapIndex 1) as their buttons open them.
        static void OpenMap(bool bonus = false)
        {
            // Main is loaded afresh on each call, so a test can reopen the map after a fight or
            // after changing prefs and see its panels rebuilt from the saves.
            Load("Main");
            Click(bonus ? "RightFrameControl.ButtonOpenPanelCounterPart" : "MainControl.ButtonOpenMap");
            // The 0.1 s run lets the scene switch started by the button finish before the scene
            // name is checked.
            Run(0.1f);
            Assert.Equal("Map", Scene);
            // Any exception the engine caught while opening fails the test, and every message is
            // joined into the failure text.
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }

        /// <summary>
        /// The enabled flag of each level button on the stage page now shown, in button order. An
        /// enabled button is an open level.
        /// </summary>
        static bool[] Open => Map.levelButton.Select(b => b.enabled).ToArray();

        [Fact]
        public void MapOpensSavedLevelsAndStartsThePickedLevelWithItsHeroes()
        {
            Player();
            // With LevelGamePlay at 7 and five levels to a stage, the map opens on stage 2, where
            // only levels 6 and 7 are open: 7 − 5 = 2 buttons enabled.
            ObscuredPrefs.SetInt("LevelGamePlay", 7);
            Data.SetUnlockHero(2);
            OpenMap();
            Assert.Contains("stageText: map_ui_stage: 2", Screen());
            Assert.Equal(new[] { true, true, false, false, false }, Open);
            // Paging left to stage 1 shows all five of its levels open, since each is below 7. The
            // 0.5 s runs let each page change finish.
            Click("MapControl.ButtonLeft");
            Run(0.5f);
            Assert.Contains("stageText: map_ui_stage: 1", Screen());
            Assert.All(Open, Assert.True);
            Click("MapControl.ButtonRight");
            Run(0.5f);

            // Level 7 (stage 2, level 2): its stage data and drops; hero 1 picked by default, and kept
            // as the last one; hero 3 joins it.
            Click("MapControl.ButtonLevel2");
            Assert.True(Shown("panelSelectHero"));
            var screen = Screen();
            Assert.Contains("levelShowText: 2 - 2", screen);
            // The stage data loaded by the panel must match level 7's own JSON entry. Drop[6] is
            // level 7's drop entry, counted from zero.
            Assert.Equal(Json(Stage(7)), Json(Data._dataStage));
            foreach (var id in Data._dataStageDrop.Drop[6].UIShow) Assert.Contains("ItemInfo/item_name_" + id, screen);
            Click("MapControl.ButtonSelectHero1");
            Assert.Equal(new[] { 1 }, Map._SelectHero.lstSelectHero);
            Click("MapControl.ButtonSelectHero3");
            Assert.Equal(new[] { 1, 3 }, Map._SelectHero.lstSelectHero);
            Assert.Contains("numberHeroText: map_numberHero: 2 / 2", Screen());

            // The rolled drop list is kept as an instance and as a copy, so both can be followed
            // into GamePlay after the load.
            var list = ListItem.Instance;
            var drops = list.lstItem.ToList();
            Click("MapControl.ButtonOpenGamePlay");
            // typeLoading is already 1 at the click, before the Loading scene comes up. The 2 s
            // run then carries the load on into GamePlay.
            Assert.Equal(1, LoadingController.typeLoading);
            Run(0.1f);
            Assert.Equal("Loading", Scene);
            Run(2f);
            Assert.Equal("GamePlay", Scene);
            Assert.Equal(7, Host.Get<GameManager>().LevelIndex);
            Assert.Equal(new[] { 1, 3 }, MainScene.SelectHeroAsset.lstSelectHero);
            Assert.Equal(Json(Stage(7)), Json(Data._dataStage));
            // The drops rolled on the map reach the fight: the enemies carry them, the rest wait their wave.
            Assert.Same(list, ListItem.Instance);
            var carried = Host.Get<UIGamePlayController>().lstEnemy.Select(e => e.GetComponent<EnemyControl>().idItem).Where(id => id != 0);
            // The two sides are compared sorted, so counts must match: every item rolled on the
            // map is either still in the list or held by an enemy with a non-zero idItem, with
            // none lost or doubled.
            Assert.Equal(drops.OrderBy(id => id), list.lstItem.Concat(carried).OrderBy(id => id));
        }

        [Fact]
        public void StageGiftOpensAtFifteenStarsAndIsClaimedOnce()
        {
            Player();
            ObscuredPrefs.SetInt("LevelGamePlay", 6);
            // Levels 1 to 4 get three stars and level 5 gets two: 4 × 3 + 2 = 14 stars on stage 1,
            // one short of the fifteen the gift needs.
            for (int level = 1; level <= 5; level++) Data.SetStarGamePlay(level, level == 5 ? 2 : 3);
            OpenMap();
            Click("MapControl.ButtonLeft");
            Run(0.5f);
            Assert.False(Map.giftButton.enabled);
            Assert.False(Shown("effectGiftObject"));

            // Level 5 is raised to three stars, making 15. The map is reopened so the gift button
            // is rebuilt from the new count.
            Data.SetStarGamePlay(5, 3);
            OpenMap();
            Click("MapControl.ButtonLeft");
            Run(0.5f);
            Assert.True(Map.giftButton.enabled && Shown("effectGiftObject"));
            Click("MapControl.ButtonReceiveGift");
            // On a fresh save the claim pays exactly 10 diamonds and lists item 97 in the gift
            // dialog. The button turns off at once.
            Assert.Equal(10, Data.GetDiamond());
            Assert.True(Shown("panelGiftDialog"));
            Assert.Contains("itemGiftDialogNameText[0]: ItemInfo/item_name_97", Screen());
            Assert.False(Map.giftButton.enabled);

            // Reopening after the claim keeps the button off, because the claim is saved as 1 in
            // the first entry of the gift record.
            OpenMap();
            Click("MapControl.ButtonLeft");
            Run(0.5f);
            Assert.False(Map.giftButton.enabled);
            Assert.Equal(1, Data.GetGiftMap().gift[0]);
        }

        [Fact]
        public void BonusMapsGiveTwoTurnsADayRefuseAtNoneAndResetTheNextDay()
        {
            Player();
            // Level 11 is past level 10, which the third bonus map needs, so all the bonus maps
            // are open and only the day's turns limit play.
            ObscuredPrefs.SetInt("LevelGamePlay", 11);
            OpenMap(bonus: true);
            Assert.True(Shown("panelMapCounterPart") && !Shown("panelMap"));
            Assert.Contains("numberCounterPartText[0]: 2 / 2", Screen());

            // Each start of a bonus level spends one of the day's turns.
            for (int turn = 0; turn < 2; turn++)
            {
                // Each finished start leaves the player in GamePlay, so from the second turn on
                // the bonus maps are reopened through Main.
                if (turn > 0) OpenMap(bonus: true);
                Click("MapControl.ButtonCounterPart1");
                Assert.True(Shown("panelSelectHero"));
                Click("MapControl.ButtonOpenGamePlay");
                // 2.2 s carries the load through Loading into GamePlay. The first bonus map's
                // level is 61.
                Run(2.2f);
                Assert.Equal(61, Host.Get<GameManager>().LevelIndex);
            }
            OpenMap(bonus: true);
            Assert.Contains("numberCounterPartText[0]: 0 / 2", Screen());
            Click("MapControl.ButtonCounterPart1");
            // At 0 of 2 turns the hero panel stays closed and the dialog says to come back
            // tomorrow. The dialog hides itself within the 0.6 s run.
            Assert.False(Shown("panelSelectHero"));
            Assert.Contains("levelDialogNeedLevelText: Comeback on Tomorrow !", Screen());
            Run(0.6f);
            Assert.False(Shown("dialogNeedLevel"));

            // The saved bonus day is moved back one day, so the next opening counts as a new day
            // and gives back both turns.
            ObscuredPrefs.SetString("CounterPartDay", DateTime.Now.AddDays(-1).ToBinary().ToString());
            OpenMap(bonus: true);
            Assert.Contains("numberCounterPartText[0]: 2 / 2", Screen());
        }

        [Fact]
        public void BonusMapsOpenAtTheirLevelsAndMapTwoPlaysItsLastLevelOnTheLastTurn()
        {
            Player();
            ObscuredPrefs.SetInt("LevelGamePlay", 9);
            OpenMap(bonus: true);
            // At level 9 the first two bonus maps are open and the third is locked. Its dialog
            // asks for level 2 - 5, which is level 10 at five levels a stage.
            Assert.Equal(new[] { false, false, true }, Map.lockObject.Select(Engine.IsActive).ToArray());
            Click("MapControl.ButtonCounterPart3");
            Assert.Contains("levelDialogNeedLevelText: Notifi/map_dialog_counterPart 2 - 5", Screen());
            Click("MapControl.ButtonCounterPart2");
            // Map 2's button starts level 66 on a fresh save. After SetCounterPart(1) changes the
            // saved turns, the same button starts 67.
            Assert.Equal(66, Map.LevelIndex);
            Data.SetCounterPart(1);
            Click("MapControl.ButtonCounterPart2");
            Assert.Equal(67, Map.LevelIndex);
        }

        [Fact]
        public void SweepPaysAClearedLevelsRewardsOnceOrFiveTimesForVip()
        {
            Player();
            // vip at 1 unlocks the sweep buttons. Level 1 has three stars, and level 2 is open
            // because LevelGamePlay is 2.
            Data.vip = 1;
            ObscuredPrefs.SetInt("LevelGamePlay", 2);
            Data.SetStarGamePlay(1, 3);
            OpenMap();
            while (!ListItem.Instance.lstItem.Contains(9)) Click("MapControl.ButtonLevel2");   // 9 drops on level 2 only
            // Opening level 1 rolls its own drops, which replace level 2's list, so item 9 is gone
            // from it.
            Click("MapControl.ButtonLevel1");
            Assert.True(Map.buttonSweepObject.All(b => b.GetComponent<UnityEngine.UI.Button>().enabled));
            Assert.Contains("numberTimesText: map_numberSweep: 5 / 5", Screen());
            Assert.DoesNotContain(9, ListItem.Instance.lstItem);
            ListItem.Instance.lstItem.Add(9);   // marks this list, to be paid once
            var drops = ListItem.Instance.lstItem.ToList();

            // One sweep pays level 1's 60 exp to hero slot 0. It also pays the gold shown on the
            // sweep panel, which equals the total because the save starts at 0 gold.
            Click("MapControl.ButtonSweepX1");
            Assert.True(Shown("panelSweep"));
            // Level 1's waves hold enemies 1, 2 | 2, 3 (the third one strong): 12 exp each, 24 for it.
            Assert.Contains("expSweepText[0]: 60", Screen());
            Assert.Equal(60, Data.GetExp(0));
            Assert.Equal(int.Parse(Map.goldSweepText[0].text), Data.GetGold());
            // Each rolled item, the added 9 included, reaches the inventory once for every copy in
            // the list.
            foreach (var id in drops.Distinct()) Assert.Equal(drops.Count(d => d == id), Data.NumberItem(id));
            Assert.DoesNotContain(9, ListItem.Instance.lstItem);   // the next sweep rolls its own
            Assert.Contains("numberTimesText: map_numberSweep: 4 / 5", Screen());

            // Only four of the five sweeps are left, so X5 runs four times. Four result rows show,
            // exp rises by 4 × 60 to 300, and mission 4 counts 1 + 4 = 5 sweeps.
            Click("MapControl.ButtonSweepX5");
            Assert.Equal(4, Enumerable.Range(0, 5).Count(i => Shown("sweepObject[" + i + "]")));
            Assert.Equal(300, Data.GetExp(0));
            Assert.Equal(5, Data.GetMission(4));
            Assert.Contains("numberTimesText: map_numberSweep: 0 / 5", Screen());
            int gold = Data.GetGold();
            // With no sweeps left, a further X1 pays no gold.
            Click("MapControl.ButtonSweepX1");
            Assert.Equal(gold, Data.GetGold());
        }

        [Fact]
        public void SweepIsLockedWithoutVipAndRefusedBelowThreeStars()
        {
            Player();
            ObscuredPrefs.SetInt("LevelGamePlay", 2);
            Data.SetStarGamePlay(1, 3);
            OpenMap();
            Click("MapControl.ButtonLevel1");
            // Without vip, every sweep lock shows, every sweep button is disabled and the sweep
            // count is hidden.
            Assert.True(Map.lockSweepObject.All(Engine.IsActive));
            Assert.All(Map.buttonSweepObject, b => Assert.False(b.GetComponent<UnityEngine.UI.Button>().enabled));
            Assert.False(Shown("numberTimesText"));

            Data.vip = 1;
            // Level 2 gets two stars, below the three a sweep needs.
            Data.SetStarGamePlay(2, 2);
            Click("MapControl.ButtonLevel2");
            Click("MapControl.ButtonSweepX1");
            Assert.True(Shown("panelDialogNotSweep") && !Shown("panelSweep"));
            // Level 2's entry in the sweep record stays 0, because the refused sweep did not
            // count. The notice closes itself within 0.6 s.
            Assert.Equal(0, Data.GetSweep().sweep[1]);
            Run(0.6f);
            Assert.False(Shown("panelDialogNotSweep"));
        }

        [Fact]
        public void MapShopsUnlockHeroesForGoldOrDiamondsAndHeroPurchasesEndUnpaid()
        {
            Player();
            // Gold and diamonds are set so that hero 2's gold price and hero 3's diamond price
            // each leave exactly 0.
            ObscuredPrefs.SetInt("Gold", 150000);
            ObscuredPrefs.SetInt("Diamond", 400);
            OpenMap();
            Click("MapControl.ButtonLevel1");
            Click("MapControl.ButtonSelectHero2");
            Assert.Equal(0, Data.GetGold());
            Assert.True(Shown("panelDialogUnlockHero"));
            Assert.Contains("nameDialogUnlockHeroText: main_ui_nameTsunami", Screen());
            // The unlock dialog is closed before the next hero button is pressed.
            Click("MapControl.ButtonClosePanelDialogUnlockHero");
            Click("MapControl.ButtonSelectHero3");
            Assert.Equal(0, Data.GetDiamond());
            // The record lists heroes 1 to 5 in order. Heroes 1 to 3 now read 1, and hero 3's lock
            // picture, at index 2, is hidden.
            Assert.Equal(new[] { 1, 1, 1, 0, 0 }, Data.GetUnlockHero().hero);
            Assert.False(Shown("unlockHeroImage[2]"));

            // Short of gold or diamonds, or for hero 4, the buy panel asks the store, which declines.
            Click("MapControl.ButtonSelectHero5");
            Assert.True(Shown("panelBuyHero"));
            Assert.Contains("nameHeroText: main_ui_nameAtlas", Screen());
            Click("MapControl.ButtonBuyHero");
            Click("MapControl.ButtonClosePanelBuyHero");
            Click("MapControl.ButtonSelectHero4");
            Click("MapControl.ButtonBuyHero");
            // Neither buy press, for hero 5 or for hero 4, changes the unlocks or spends diamonds.
            Assert.Equal(new[] { 1, 1, 1, 0, 0 }, Data.GetUnlockHero().hero);
            Assert.Equal(0, Data.GetDiamond());

            // Behind the store's check, the purchase unlocks hero 4.
            PayManager.BuySuccess(PayManager.hero4Package);
            Assert.Equal(new[] { 1, 1, 1, 1, 0 }, Data.GetUnlockHero().hero);
            Assert.Contains("nameDialogUnlockHeroText: main_ui_nameCliff", Screen());

            Click("MapControl.ButtonOpenShopGold");
            Click("MapControl.ButtonBuyGold");
            Click("MapControl.ButtonOpenShopDiamond");
            Click("MapControl.ButtonBuyDiamond");
            Assert.Equal((150000, 800), (Data.GetGold(), Data.GetDiamond()));
            // After each buy button, its shop panel is closed again.
            Assert.False(Shown("panelShopGold") || Shown("panelShopDiamond"));
        }

        [Fact]
        public void FreeDiamondsComeOnTheirTimerUpToFiveADay()
        {
            Player();
            OpenMap(bonus: true);
            // On a fresh save the free diamond is ready at once: the timer shows the receive label
            // and the red point shows.
            Assert.Contains("timeText: main_ui_receive", Screen());
            Assert.True(Map.btnFreeDiamond.enabled && Shown("redPointFreeDiamond"));
            Click("MapControl.ButtonReceiveFreeDiamond");
            Assert.Equal(1, Data.GetDiamond());
            Assert.Contains("numberDialogFreeDiamondText: + 1", Screen());
            Run(0.1f);
            Assert.False(Map.btnFreeDiamond.enabled);
            // The next claim waits 8 minutes. After the 0.1 s run the countdown reads 7:59 or
            // 7:58, depending on where the second boundary falls.
            Assert.Matches("timeText: 7 : 5[89]", Screen());
            // The countdown still running an hour later: the wait is over.
            ObscuredPrefs.SetString("FreeDiamond2", DateTime.Now.AddMinutes(-60.5).ToBinary().ToString());
            // 0.1 s lets the running countdown see the moved start and enable the button without
            // reopening the map.
            Run(0.1f);
            Assert.True(Map.btnFreeDiamond.enabled);

            // The second claim waits 8 minutes; a wait that ended over an hour ago is over too.
            ObscuredPrefs.SetString("FreeDiamond2", DateTime.Now.AddMinutes(-65).ToBinary().ToString());
            OpenMap(bonus: true);
            Assert.True(Map.btnFreeDiamond.enabled);
            Assert.Contains("timeText: main_ui_receive", Screen());

            // After the fifth claim of the day the button is gone and the map still opens.
            for (int i = 1; i < 5; i++) Data.SetFreeGift(5);
            OpenMap(bonus: true);
            Assert.False(Shown("btnFreeDiamond"));
            // The rest of the panel still fills in: both bonus turns are counted, and the diamond
            // count shows the one claimed diamond.
            Assert.Contains("numberCounterPartText[0]: 2 / 2", Screen());
            Assert.Contains("diamondText: 1", Screen());
        }

        /// <summary>
        /// Levels are numbered from 1 and dataStageJson from 0, so level 7 reads entry 6.
        /// </summary>
        static StageData Stage(int level) => UnityEngine.JsonUtility.FromJson<StageData>(Data.dataStageJson[level - 1].text);
        /// <summary>
        /// Data objects are compared by their serialized fields rather than by reference.
        /// </summary>
        static string Json(object data) => UnityEngine.JsonUtility.ToJson(data);
    }
}

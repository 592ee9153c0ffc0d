// Issue 3: the player's data (DataControl and the save classes) through the game's own callers in
// the Main scene, the cloud save through SaveGameController and LoginDialog, and the rules they rest
// on: the bag's shifting positions, the daily resets and the free-gift caps.
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using ExampleHost;
using StandIn;
using Xunit;
using static GameTests.MainTests;
using static GameTests.TestSupport;

namespace GameTests
{
    /// <summary>
    /// Each test sets the saved state it needs, drives the game through the names Click takes, then
    /// checks both the stored values through Data and the drawn text through Screen.
    /// </summary>
    public class DataTests
    {
        [Fact]
        public void DiamondShopPurchaseSpendsDiamondsShowsTheBalanceAndIsRefusedWhenShort()
        {
            // 100 diamonds cover one pack at 90 and leave 10, too few for the second purchase
            // below.
            var main = Hub(() => ObscuredPrefs.SetInt("Diamond", 100));
            Click("ShopControl.ButtonOpenShop");
            Click("ShopControl.ButtonBuyStone1");   // 35 star stones for 90
            Assert.Equal((10, 35), (Data.GetDiamond(), Data.NumberItem(114)));
            Assert.Contains("diamondText: 10", Screen());
            Assert.Contains("numberText: x35", Screen());
            Click("ShopControl.ButtonBuyStone1");
            // The refused purchase leaves both counts as the first one left them.
            Assert.Equal((10, 35), (Data.GetDiamond(), Data.NumberItem(114)));
            Assert.NotNull(Host.Named("PanelShopDiamond(Clone)"));   // the way to more diamonds
        }

        [Fact]
        public void BagItemBoughtOrFoundIsEquippedSoldAndLaterPositionsShift()
        {
            // The bag fills in order: sword at 0, fragments at 1, sword fragment at 2, as the
            // shifted positions below confirm.
            var main = Hub(() => ObscuredPrefs.SetInt("Diamond", 90));
            Data.SetItem(33, 1, 0, 0);   // found: a sword from a stage gift
            Click("ShopControl.ButtonBuyFragmentTsunami");   // bought: 25 Tsunami fragments
            Data.SetItem(9, 1, 0, 0);    // found: a sword fragment
            Click("MainControl.ButtonOpenPanelBag");
            BagButton(main, 0).ButtonClickItem();
            Click("MainControl.ButtonAddItemToSlot");
            Assert.Equal(33, Data.GetHeroSlotObject().lstItemSlots[0].lstSlot[1].idItem);
            // Moving the sword into slot 1 of the first hero empties position 0, so each later
            // entry moves down by one.
            Assert.Equal(new[] { (110, 0), (9, 1) }, Data.GetItemBag().lstItems.Select(i => (i.idItem, i.IDPosition)));

            BagButton(main, 0).ButtonClickItem();   // one Tsunami fragment sold from its stack
            Click("MainControl.ButtonSellItem");
            // One fragment from a stack of 25 leaves 24, and the sale raises gold to 50; the stack
            // keeps position 0 because it did not empty.
            Assert.Equal((24, 50), (Data.NumberItem(110), Data.GetGold()));
            BagButton(main, 1).ButtonClickItem();   // the last sword fragment sold
            Click("MainControl.ButtonSellItem3");
            // Selling the entry at position 1 leaves nothing after it to shift.
            Assert.Equal(new[] { (110, 0) }, Data.GetItemBag().lstItems.Select(i => (i.idItem, i.IDPosition)));
            // The spawned bag buttons follow the bag: one entry, one button.
            Assert.Single(main._Spawn.lstItem);
            // From 50, selling the sword fragment adds 30.
            Assert.Contains("goldText: 80", Screen());
        }

        [Fact]
        public void AnExpBookRaisesTheHerosLevelAndKeepsTheRest()
        {
            var main = Hub();
            Data.SetItem(3, 2, 0, 0);   // Large EXP Books, 1500 each
            Click("MainControl.ButtonOpenPanelBag");
            BagButton(main, 0).ButtonClickItem();
            // One use takes one book of the two.
            Click("MainControl.ButtonUseItem1");
            // 1500 exp from level 1: 311, 448 and 617 to reach level 4, 124 left.
            Assert.Equal((4, 124, 1), (Data.GetLevel(0), Data.GetExp(0), Data.NumberItem(3)));
            Assert.Contains("levelText: 4", Screen());
        }

        [Fact]
        public void AMissionProgressedInTheHubIsClaimedOnce()
        {
            var main = Hub(() =>
            {
                ObscuredPrefs.SetInt("Gold", 1000);
                // A hero at level 4 with every skill at level 1, plus 1000 gold, is the state the
                // three skill upgrades start from.
                ObscuredPrefs.SetString("HeroInfos", "{\"lstInfo\":[{\"level\":4,\"star\":0,\"exp\":0,\"levelSkill1\":1,\"levelSkill2\":1,\"levelSkill3\":1}]}");
            });
            Click("MainControl.ButtonOpenPanelInfoSkill");
            for (int i = 0; i < 3; i++) Click("MainControl.UpgrateSkill1");   // mission 3: upgrade skills 3 times
            Click("MainControl.ButtonCloseInfoSkill");
            Click("LeftFrameControl.ButtonOpenPanelMission");
            // Mission 3 sits at index 2 of the zero-based list, at its target of 3.
            Assert.Contains("taskValueNumber[2]: 3 / 3", Screen());
            int gold = Data.GetGold();
            Click("LeftFrameControl.ButtonReceive3");
            // Claiming pays 5000 gold and marks the mission -1, the claimed value.
            Assert.Equal((gold + 5000, -1), (Data.GetGold(), Data.GetMission(3)));
            Data.SetMission(3, 1);   // later progress does not make it claimable again
            Click("LeftFrameControl.ButtonOpenPanelMission");
            // The panel draws the claimed mission's button disabled, and -1 survives the later
            // progress.
            Assert.False(main._Left.missionButton[2].enabled);
            Assert.Equal(-1, Data.GetMission(3));
        }

        [Fact]
        public void StateWrittenByTheGameIsUploadedAndALoginOnAnotherDeviceRestoresIt()
        {
            Fresh();
            // userId is static, so it is cleared here and at the end to keep a signed-in id from
            // carrying into other tests in the same process.
            SaveGameController.userId = "";
            using var server = StartServer();
            // The Social stub signs in as this id; left unset, sign-in fails.
            Environment.SetEnvironmentVariable("SIGNIN_USER_ID", "player-3");
            ObscuredPrefs.SetInt("Tut", 8);
            ObscuredPrefs.SetInt("Diamond", 100);
            Load("LoadingFirst");
            Click("LoadingMain.ShowLoginDialog");
            Click("LoginDialog.LoginWithGoogle");   // unknown user: registered
            // Frames run so the register request's reply, fetched by the WWW stub over HTTP, is
            // handled before Main loads.
            Run(0.5f);
            Load("Main");
            Click("ShopControl.ButtonBuyStone1");
            Load("Loading");   // each Loading uploads the save
            Run(0.5f);
            // The server keeps fields as strings: 100 − 90 = 10 diamonds after the stone pack.
            Assert.Equal("10", server.Users["player-3"]["diamond"]);
            Assert.Contains("\"idItem\":114", server.Users["player-3"]["ItemBags"]);

            Fresh();   // another device
            // The WWW stub sends every request to this origin, so the second device reaches the
            // same test server.
            Environment.SetEnvironmentVariable("SERVER_URL", server.Url);
            Environment.SetEnvironmentVariable("SIGNIN_USER_ID", "player-3");
            Load("LoadingFirst");
            Click("LoadingMain.ShowLoginDialog");
            Click("LoginDialog.LoginWithGoogle");
            Run(0.5f);
            Assert.Equal("Loading", Scene);
            // Diamonds, stones and tutorial step 8 all come back, so the whole save was stored,
            // not one field.
            Assert.Equal((10, 35, 8), (Data.GetDiamond(), Data.NumberItem(114), ObscuredPrefs.GetInt("Tut")));
            SaveGameController.userId = "";
        }

        [Fact]
        public void TakingFromTheBagShiftsLaterPositionsOnlyWhenAnEntryEmpties()
        {
            Hub();
            Data.SetItem(6, 5, 0, 0);
            // Swords do not stack: two make two entries of one, at positions 1 and 2.
            Data.SetItem(33, 2, 0, 0);
            Data.SetItem(6, 1, 0, 0);   // joins its stack
            // With 0 as the first argument the call takes instead of adding: 2 from position 0
            // leaves 5 + 1 − 2 = 4, and since the entry stays, nothing moves.
            Data.SetItem(0, 2, 0, 0);
            Assert.Equal(new[] { (6, 4, 0), (33, 1, 1), (33, 1, 2) }, Data.GetItemBag().lstItems.Select(i => (i.idItem, i.numberItem, i.IDPosition)));
            // Taking the one sword at position 1 empties that entry, so the sword at 2 moves to 1.
            Data.SetItem(0, 1, 0, 1);
            Assert.Equal(new[] { (6, 0), (33, 1) }, Data.GetItemBag().lstItems.Select(i => (i.idItem, i.IDPosition)));
            Data.SetItem(0, 1, 0, 5);   // no such position: nothing taken
            Assert.Equal(2, Data.GetItemBag().lstItems.Count);
        }

        [Fact]
        public void TheDailyResetRunsOncePerCalendarDayAndGivesContestTurnsBack()
        {
            // Both loads start from the same earlier play: free-gift counts of 3 and 1, and a
            // contest count of 2 with its cool-down on.
            Action<string> earlierPlay = stamp =>
            {
                ObscuredPrefs.SetString("ResetTime", stamp);
                ObscuredPrefs.SetString("FreeGift", "{\"freeData\":[3,1,0,0,0,0,1,0]}");
                ObscuredPrefs.SetString("Contest", "{\"lstContest\":[{\"lstContestMap\":[1],\"countNumber\":2,\"time\":0,\"isCoolDown\":true,\"isReceiveReward\":false}]}");
            };
            Hub(() => earlierPlay(Stamp(TimeSpan.Zero)));   // same day: kept
            Assert.Equal(3, Data.GetFreeGift().freeData[0]);
            Assert.Equal(2, Data.GetContest().lstContest[0].countNumber);

            // ResetTime holds a DateTime.ToBinary value; a stamp a month old lies on an earlier
            // calendar day, so the reset runs.
            Hub(() => earlierPlay(DateTime.Now.AddMonths(-1).ToBinary().ToString()));
            // Every free-gift counter goes back to 0, not only the two that were set.
            Assert.All(Data.GetFreeGift().freeData, n => Assert.Equal(0, n));
            var contest = Data.GetContest().lstContest[0];
            Assert.Equal((0, true), (contest.countNumber, contest.isCoolDown));   // the hero stays out
            // The contest's map list survives the reset.
            Assert.Equal(new[] { 1 }, contest.lstContestMap);
        }

        [Fact]
        public void TheLastFreeClaimOfTheDayHidesItsButton()
        {
            var main = Hub(() =>
            {
                ObscuredPrefs.SetString("ResetTime", Stamp(TimeSpan.Zero));
                // Counts of 9 and 4 sit one claim below the caps the claims reach: 10 free
                // diamonds and 5 free golds.
                ObscuredPrefs.SetString("FreeGift", "{\"freeData\":[9,4,0,0,0,0,0,0]}");
                ObscuredPrefs.SetString("FreeDiamond", Stamp(TimeSpan.FromHours(1)));
                ObscuredPrefs.SetString("TimeShop", Stamp(TimeSpan.FromHours(1)));
            });
            Click("MainControl.ButtonReceiveFreeDiamond");
            Click("WatchVideoDialog.WatchVideo");
            Assert.False(Shown("btnFreeDiamond"));
            Click("ShopControl.ButtonOpenShop");
            Click("ShopControl.ButtonReceiveGold");
            Assert.False(Shown("receiveFreeGoldButton"));
            // Each claim adds one to its counter: 9 to 10 and 4 to 5.
            Assert.Equal(new[] { 10, 5 }, Data.GetFreeGift().freeData.Take(2));
            Click("ShopControl.ButtonCloseShop");
            Click("ShopControl.ButtonOpenShop");   // and the shop opens again at the cap
            // Reopening the shop with the gold cap reached must not throw anywhere in the frame
            // loop.
            Assert.Empty(Engine.Exceptions);
        }
    }
}

// Issue 4: the hub's jobs in the Main scene, each pressed the way the host's `click` does, through
// the game's classes as the host joins them (the kept objects come from the title scene first).
using System;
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
    /// Each test builds a hub through Hub, presses buttons with Click, advances time with Run, and
    /// then checks the saved data through DataControl, the screen dump and the engine's exception
    /// list.
    /// </summary>
    public class MainTests
    {
        // A player past the tutorial, with the prefs that set sets, arriving in Main from the title.
        internal static MainControl Hub(Action set = null)
        {
            // Fresh runs first and Tut 8 next, so a caller's set can still overwrite the tutorial
            // step, as the tutorial tests do with Tut 0, 1, 2 and 7.
            Fresh();
            ObscuredPrefs.SetInt("Tut", 8);
            set?.Invoke();
            // The title scene is loaded before Main because it creates the objects that persist
            // across scenes, which Main expects to find.
            Load("LoadingFirst");
            Load("Main");
            // The controller is looked up after Main has loaded, so it is the live instance that
            // the clicks act on.
            return Host.Get<MainControl>();
        }

        /// <summary>
        /// Stamps a moment ago back from now in DateTime.ToBinary string form, the form the tests
        /// write into time prefs; TimeSpan.Zero stamps the present, for example to mark today's
        /// reset as already done.
        /// </summary>
        internal static string Stamp(TimeSpan ago) => DateTime.Now.Subtract(ago).ToBinary().ToString();
        /// <summary>
        /// Shorthand for the data singleton, which is read after each action to check what was
        /// saved.
        /// </summary>
        internal static DataControl Data => DataControl.Instance;

        [Fact]
        public void HubStartResetsYesterdaysGiftsAndShowsBalancesRedPointsAndPackages()
        {
            var main = Hub(() =>
            {
                ObscuredPrefs.SetInt("Gold", 12345);
                ObscuredPrefs.SetInt("Diamond", 67);
                // A ResetTime one day old makes the hub's start run the daily reset, which zeroes
                // all eight free-gift counters and the mission progress, as the asserts below
                // check.
                ObscuredPrefs.SetString("ResetTime", Stamp(TimeSpan.FromDays(1)));
                ObscuredPrefs.SetString("FreeGift", "{\"freeData\":[10,5,5,5,5,5,1,1]}");
                ObscuredPrefs.SetString("Mission", "{\"saveMission\":[3,0,0,0,0,0,0,0,0,0]}");
                // turnOff[0] set to 1 marks the first package as bought, so packageObject[0] is
                // hidden while packageObject[1] still shows.
                ObscuredPrefs.SetString("TurnOff", "{\"turnOff\":[1,0,0,0,0,0,0]}");
            });
            // An empty exception list proves that the hub's start ran through with these prefs.
            Assert.Empty(Engine.Exceptions);
            Assert.All(Data.GetFreeGift().freeData, n => Assert.Equal(0, n));
            Assert.Equal(0, Data.GetMission(1));   // the daily reset clears mission progress too
            Assert.True(Shown("btnFreeDiamond") && Shown("receiveFreeGoldButton"));
            var screen = Screen();
            Assert.Contains("goldText: 12345", screen);
            Assert.Contains("diamondText: 67", screen);
            Assert.True(Shown("redPointMain[8]") && Shown("effectFree[0]"));   // the first free diamonds are ready
            Assert.False(Shown("packageObject[0]"));                            // the rune package was bought
            Assert.True(Shown("packageObject[1]") && Shown("buttonBuyAllHeroObject"));
        }

        // What the store stand-in logged for purchases since the test began (each ends unpaid).
        internal static string[] Declined() =>
            Engine.Log.Where(l => l.StartsWith("Store: purchase of ")).Select(l => l.Substring(19)).ToArray();

        /// <summary>
        /// Returns the ItemBagControl of the grid button at that position in the spawner's list;
        /// positions shift when items leave the bag.
        /// </summary>
        internal static ItemBagControl BagButton(MainControl main, int position) =>
            main._Spawn.lstItem[position].GetComponent<ItemBagControl>();

        [Fact]
        public void HeroesBrowseShowSkillsAndUnlockForGoldOrDiamondsElseThePurchaseEndsUnpaid()
        {
            // 150000 gold is exactly Tsunami's unlock price, so goldText reads 0 after the unlock.
            var main = Hub(() => ObscuredPrefs.SetInt("Gold", 150000));
            Click("MainControl.ButtonOpenPanelHero");
            Assert.True(Shown("panelHero"));
            Assert.Contains("nameHeroFrameUnlockedText: main_ui_nameLava", Screen());
            Assert.Contains("nameSkillText[0]: skill_Nava_1", Screen());
            Assert.Contains("heroDescriptionText: des_Lava", Screen());
            // The second hero is still locked, so the not-unlocked name frame is the one filled.
            Click("MainControl.ButtonClickTopHero2");
            var screen = Screen();
            Assert.Contains("nameHeroFrameNotUnlockText: main_ui_nameTsunami", screen);
            Assert.Contains("heroDescriptionText: des_Tsunami", screen);
            Click("MainControl.ButtonCheckHeroSkill1");
            // Skill 1's preview runs for 3.5 seconds so that its replay is still pending when
            // skill 2 opens; the two checks below show that the pending replay doesn't replace
            // jineng2.
            Run(3.5f);   // its replay is waiting
            Click("MainControl.ButtonCheckHeroSkill2");
            Assert.True(Shown("panelCheckHeroSkill"));
            Run(0.7f);
            Assert.Equal("jineng2", main.checkHeroSkillAnim.AnimationName);   // not the first skill's replay
            Run(3.5f);
            Assert.Equal("jineng2", main.checkHeroSkillAnim.AnimationName);   // its own replay
            Click("MainControl.ButtonCloseCheckHeroSkill");

            // Tsunami for 150000 gold.
            Click("MainControl.ButtonUnlockHero");
            // hero[1] is Tsunami's flag, since the name shown after the unlock is Tsunami's and
            // index 0 is the hero owned from the start.
            Assert.Equal(1, Data.GetUnlockHero().hero[1]);
            Assert.Contains("goldText: 0", Screen());
            Assert.True(Shown("panelDialogUnlockHero"));
            Assert.Contains("nameDialogUnlockHeroText: main_ui_nameTsunami", Screen());
            Click("ShopControl.ButtonClosePanelDialogUnlockHero");

            // Tornado costs 400 diamonds: with none the buy panel opens, and buying there goes to the
            // store, which answers unpaid; the hero stays locked.
            Click("MainControl.ButtonHeroRightArrow");
            // Run(1) lets the arrow's move to the next hero finish before the unlock is pressed.
            Run(1);
            Click("MainControl.ButtonUnlockHero");
            Run(0.1f);
            Assert.Contains("titleText[0]: NewHero/key_nameTornado", Screen());
            Click("BuyHero.ButtonBuyHero");
            // Only one store call is logged, and it ends declined, so Tornado's flag stays 0.
            Assert.Equal(new[] { "com.starlight.superhero.fight.pay.hero3package declined" }, Declined());
            Assert.Equal(0, Data.GetUnlockHero().hero[2]);
            // What the paid pack does, behind the receipt check.
            PayManager.BuySuccess("com.starlight.superhero.fight.pay.hero3package");
            // A successful pack unlocks the third hero and opens the same unlock dialog that the
            // gold path uses.
            Assert.Equal(1, Data.GetUnlockHero().hero[2]);
            Assert.Contains("nameDialogUnlockHeroText: main_ui_nameTornado", Screen());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void StarUpgradeSpendsFragmentsStonesAndGoldThenShowsTheNewStats()
        {
            var main = Hub(() => ObscuredPrefs.SetInt("Gold", 32000));
            // The upgrade inputs traced below are 25 of item 109 and 10 of item 114; items 3 and 6
            // are set to 3 and 4 so the test can show that neither upgrade touches them.
            Data.SetItem(3, 3, 0, 0);
            Data.SetItem(109, 25, 0, 0);
            Data.SetItem(114, 10, 0, 0);
            Data.SetItem(6, 4, 0, 0);
            Click("MainControl.ButtonOpenPanelHero");   // straight from the hub, the bag never shown
            // 25 of the 5 fragments needed, shown in green because there are enough.
            Assert.Contains("nameAndNumberItemUpgrateStar1[1]: <color=green>25</color>/5", Screen());
            Assert.Contains("priceUpgrateStarText: 4000", Screen());

            // The first star costs 4000 gold, so 32000 - 4000 = 28000 is shown.
            Click("MainControl.ButtonUpgrateStar");
            Assert.Equal(1, Data.GetStar(0));
            Assert.Contains("goldText: 28000", Screen());
            // 2.3 seconds lets the upgrade effect finish before the stats panel opens.
            Run(2.3f);
            Assert.True(Shown("panelIndexUpgrateStar"));
            Click("MainControl.ButtonClosePanelIndexUpgrateStar");

            Click("MainControl.ButtonUpgrateStar");   // star 2: the last 20 fragments, 5 stones, 8000 gold
            Run(2.3f);
            // Traced across both upgrades: fragments 25 - 5 - 20 = 0, stones 10 - 5 = 5, gold
            // 28000 - 8000 = 20000, with items 3 and 6 still at 3 and 4.
            Assert.Equal((2, 0, 5, 3, 4, 20000), (Data.GetStar(0), Data.NumberItem(109), Data.NumberItem(114), Data.NumberItem(3), Data.NumberItem(6), Data.GetGold()));
            Click("MainControl.ButtonClosePanelIndexUpgrateStar");
            Click("MainControl.ButtonUpgrateStar");   // star 3 needs 40 fragments
            // With no fragments left the missing-item panel opens instead and the star stays at 2.
            Assert.True(Shown("panelMissingItem"));
            Assert.Equal(2, Data.GetStar(0));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void BagEquipCompareUpgradeUnequipAndSellOne()
        {
            var main = Hub(() => ObscuredPrefs.SetInt("Gold", 1000000));
            Data.SetItem(32, 1, 0, 0);   // Storm Helm (Life 120 + 12 a level)
            // The third argument is the item's level, so this helm starts at +3; the upgrade below
            // takes it to 4.
            Data.SetItem(32, 1, 3, 0);
            Data.SetItem(33, 1, 0, 0);   // Storm Sword
            Click("MainControl.ButtonOpenPanelBag");
            // Three grid buttons: two helms and the sword.
            Assert.Equal(3, main._Spawn.lstItem.Count);

            BagButton(main, 0).ButtonClickItem();
            Assert.True(Shown("panelInfoItem"));
            Assert.Contains("itemBagInfoText[0]: main_ui_bag_health 120", Screen());
            // Against an empty slot the whole 120 counts as the gain.
            Assert.Contains("itemBagCompareText[0]: 120", Screen());   // against the empty Life slot
            Click("MainControl.ButtonAddItemToSlot");
            // lstItemSlots[0] holds the first hero's slots, and slot 0 is the one the helm fills.
            Assert.Equal(32, Data.GetHeroSlotObject().lstItemSlots[0].lstSlot[0].idItem);
            // Equipping removes the first helm from the bag, which leaves the +3 helm and then the
            // sword.
            Assert.Equal(new[] { 32, 33 }, Data.GetItemBag().lstItems.Select(i => i.idItem));
            Assert.Equal(2, main._Spawn.lstItem.Count);   // the equipped helm left the grid

            BagButton(main, 0).ButtonClickItem();   // the +3 helm against the equipped one
            // The +3 helm has 120 + 3 x 12 = 156 life, 36 more than the equipped 120.
            Assert.Contains("itemBagCompareText[0]: 36", Screen());
            Click("MainControl.ButtonOpenPanelUpgrateItem");
            // The price is read from the button before the upgrade, so the gold check below uses
            // the charge that was shown.
            int gold = Data.GetGold(), price = BagButton(main, 0).priceUpgrateItem;
            Click("MainControl.ButtonUpgrateItem");
            Assert.Equal(4, Data.GetItemBag().lstItems[0].levelItem);
            Assert.Equal(gold - price, Data.GetGold());
            Click("MainControl.ButtonClosePanelUpgrateItem");

            // Clicking the equipped slot opens the slot-item panel, which has its own upgrade and
            // remove buttons.
            main.slotBagObject[0].GetComponent<ItemSlotControl>().ButtonClickItem();
            Assert.True(Shown("panelInfoSlotItem"));
            Click("MainControl.ButtonOpenPanelUpgrateSlotItem");
            Click("MainControl.ButtonUpgrateSlotItem");
            Assert.Equal(1, Data.GetHeroSlotObject().lstItemSlots[0].lstSlot[0].levelItem);
            Click("MainControl.ButtonClosePanelUpgrateSlotItem");
            Click("MainControl.ButtonRemoveSlotItem");
            // Removing sets the slot's id to 0 and appends the helm to the end of the bag.
            Assert.Equal(0, Data.GetHeroSlotObject().lstItemSlots[0].lstSlot[0].idItem);
            Assert.Equal(new[] { 32, 33, 32 }, Data.GetItemBag().lstItems.Select(i => i.idItem));

            // Sell the sword from its panel: gold for it, and the helm after it moves up.
            BagButton(main, 1).ButtonClickItem();
            gold = Data.GetGold();
            Click("MainControl.ButtonSellItem");
            // The sword sells for 200 gold.
            Assert.Equal(gold + 200, Data.GetGold());
            // After the sword leaves, the last helm's IDPosition drops from 2 to 1, so positions
            // stay 0 and 1, and the grid buttons follow the same order.
            Assert.Equal(new[] { (32, 0), (32, 1) }, Data.GetItemBag().lstItems.Select(i => (i.idItem, i.IDPosition)));
            Assert.Equal(new[] { 0, 1 }, main._Spawn.lstItem.Select(b => b.GetComponent<ItemBagControl>().IDPosition));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void BagUsesRuneAndStarItemsSellsByFilterAndForgesTwentyFragments()
        {
            var main = Hub();
            Data.SetItem(92, 2, 0, 0);   // Novice Helm, max level 5
            Data.SetItem(33, 1, 0, 0);   // Storm Sword, max level 10
            Data.SetItem(92, 1, 0, 0);
            Data.SetItem(8, 25, 0, 0);   // Storm Helm fragments
            Data.SetItem(6, 3, 0, 0);    // Life rune fragments
            Data.SetItem(111, 1, 0, 0);  // Tornado fragment (a star item)
            Click("MainControl.ButtonOpenPanelBag");

            // Position 5 is the rune fragment, which means each of the two Novice Helms holds its
            // own grid place ahead of it.
            BagButton(main, 5).ButtonClickItem();   // the rune fragment opens the rune panel
            Click("MainControl.ButtonUseItem1");
            Assert.True(Shown("panelRune"));
            Click("MainControl.ButtonClosePanelRune");
            BagButton(main, 6).ButtonClickItem();   // the Tornado fragment opens the hero panel on Tornado
            Click("MainControl.ButtonUseItem1");
            Assert.True(Shown("panelHero"));
            Assert.Contains("nameHeroFrameNotUnlockText: main_ui_nameTornado", Screen());
            Click("MainControl.ButtonClosePanelHero");

            Click("MainControl.ButtonOpenPanelSellItem");
            main.toggleItemColor[0].isOn = true;   // the grey ones (max level 5)
            Click("MainControl.OnChageValueToggleSellItem");
            // The three Novice Helms together fetch 300 gold.
            Assert.Contains("priceSellItemSelectedText: 300", Screen());
            Click("MainControl.ButtonSellItemBagHero");
            // The sword isn't in the grey filter, so it stays along with the fragments.
            Assert.Equal(new[] { 33, 8, 6, 111 }, Data.GetItemBag().lstItems.Select(i => i.idItem));
            Assert.Equal(300, Data.GetGold());

            BagButton(main, 1).ButtonClickItem();
            // 25 of the 20 fragments the forge needs, shown in green.
            Assert.Contains("itemBagNumberText3: <color=#00FF00>25</color> / 20", Screen());
            Click("MainControl.ButtonForge");
            // Forging takes 20 of the 25 fragments, leaving 5, and makes one Storm Helm (item 32).
            Assert.Equal((5, 1), (Data.NumberItem(8), Data.NumberItem(32)));
            Assert.True(Shown("panelDialogFree"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void SkillUpgradeChargesTheHerosOwnSkillRowUpToTheHeroLevel()
        {
            var main = Hub(() =>
            {
                ObscuredPrefs.SetInt("Gold", 1000);
                // Two heroes are unlocked and Tsunami is at level 2, so its skill 2 can rise once,
                // from 1 to 2.
                ObscuredPrefs.SetString("UnlockHero", "{\"hero\":[1,1,0,0,0]}");
                ObscuredPrefs.SetString("HeroInfos", "{\"lstInfo\":[{\"level\":1,\"star\":0,\"exp\":0,\"levelSkill1\":1,\"levelSkill2\":1,\"levelSkill3\":1},"
                    + "{\"level\":2,\"star\":0,\"exp\":0,\"levelSkill1\":1,\"levelSkill2\":1,\"levelSkill3\":1}]}");
            });
            Click("MainControl.ButtonOpenPanelInfoSkill");
            Click("MainControl.ButtonInfoSkillHero2");
            // Tsunami's second skill is row 6 of the skill table (cost coefficient 1.8).
            Assert.Contains("infoSkill2text[3]: 178", Screen());
            Click("MainControl.UpgrateSkill2");
            // 1000 - 178 = 822 gold is left after the upgrade.
            Assert.Equal((2, 822), (Data.GetLevelSkill(1, 2), Data.GetGold()));
            Assert.Contains("infoSkill2text[0]: main_ui_skill_level: 2", Screen());
            // Mission 3 counts skill upgrades, so its progress goes from 0 to 1.
            Assert.Equal(1, Data.GetMission(3));
            Click("MainControl.UpgrateSkill2");   // not above the hero's level
            Assert.True(Shown("panelDialogMaxLevelSkill"));
            Assert.Equal((2, 822), (Data.GetLevelSkill(1, 2), Data.GetGold()));
            // The max-level dialog closes by itself within about a second.
            Run(1.1f);
            Assert.False(Shown("panelDialogMaxLevelSkill"));
        }

        [Fact]
        public void RuneUpgradeSpendsItsFragmentsUpToTheCap()
        {
            // The second rune starts at level 49, one below the cap of 50 that the test reaches.
            var main = Hub(() => ObscuredPrefs.SetString("Runes", "{\"level\":[0,49,0,0]}"));
            Data.SetItem(4, 160, 0, 0);   // Attack rune fragments
            Click("MainControl.ButtonOpenPanelRune");
            main.runeObject[1].GetComponent<RuneControl>().ButtonClick();
            Assert.Contains("curRuneNumber:  / 150", Screen());   // 3 + 3 x 49
            Click("MainControl.ButtonUpgrateRune");
            // 160 - 150 = 10 fragments are left after the last level.
            Assert.Equal((50, 10), (Data.GetRune().level[1], Data.NumberItem(4)));
            Assert.Contains("runeIndexText[1]: 2600", Screen());
            Assert.True(Shown("panelRunePower"));
            Run(1.1f);
            Click("MainControl.ButtonUpgrateRune");   // at the cap nothing is spent
            Assert.Equal((50, 10), (Data.GetRune().level[1], Data.NumberItem(4)));

            main.runeObject[0].GetComponent<RuneControl>().ButtonClick();   // too few Life fragments: the rune offer opens
            Click("MainControl.ButtonUpgrateRune");
            Assert.Equal(0, Data.GetRune().level[0]);
            // Without enough fragments, the rune offer is created as a clone in place of the
            // upgrade.
            Assert.NotNull(Host.Named("PanelPromotionalRune(Clone)"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void FreeRewardsAreClaimedThenWaitTheirCooldown()
        {
            var main = Hub();
            Click("MainControl.ButtonReceiveFreeDiamond");
            Click("WatchVideoDialog.WatchVideo");   // the rewarded video is watched to the end
            Assert.Contains(("Congratulations", "The Gift has been received successfully!"), TestSupport.Popups);
            // The first claim gives 5000 gold and 10 diamonds, and freeData[0] counts the claims.
            Assert.Equal((5000, 10, 1), (Data.GetGold(), Data.GetDiamond(), Data.GetFreeGift().freeData[0]));
            Assert.False(Shown("_dialogGoldFree"));
            Run(0.1f);
            Assert.StartsWith("1 : 5", main.timeText.text);   // the second claim waits two minutes
            Assert.False(main.btnFreeDiamond.enabled);

            Click("MainControl.ButtonOpenPanelRune");
            Click("MainControl.ButtonReceiveFreeRune");
            // Exactly one fragment of one of the four rune types is granted.
            Assert.Equal(1, new[] { 4, 5, 6, 7 }.Sum(Data.NumberItem));
            Click("MainControl.ButtonOpenPanelHero");
            Click("MainControl.ButtonReceiveFreeHeroFragment");
            // Exactly one fragment of one of the five heroes is granted.
            Assert.Equal(1, new[] { 109, 110, 111, 112, 113 }.Sum(Data.NumberItem));
            Click("ShopControl.ButtonOpenShop");
            Click("ShopControl.ButtonReceiveGold");
            // 5000 plus a random 1000 to 1499 gold from the shop's free gold.
            Assert.InRange(Data.GetGold(), 6000, 6499);
            Click("ItemShopControl.ButtonOpenPanelItemShop");
            Click("ItemShopControl.ButtonReceiveFreeFragment");
            // One equipment fragment with an id from 9 to 31.
            Assert.Equal(1, Data.GetItemBag().lstItems.Count(i => i.idItem >= 9 && i.idItem <= 31));
            // Each of the first five free counters is now 1, and slot 5 is untouched.
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 0 }, Data.GetFreeGift().freeData.Take(6));
            Run(0.1f);
            Assert.False(main.btnFreeRune.enabled || main.btnFreeHeroFragment.enabled || main._Shop.receiveFreeGoldButton.enabled
                         || main._ItemShop.btnFreeFragment.enabled);

            // An hour later, the countdowns still running: every wait has ended.
            foreach (var key in new[] { "FreeDiamond", "TimeShop", "FreeRune", "FreeFragment", "HeroFragment" })
                ObscuredPrefs.SetString(key, Stamp(TimeSpan.FromMinutes(60.5)));
            // The countdowns read the rewritten stamps on their next update and enable every free
            // button.
            Run(0.1f);
            Assert.True(main.btnFreeDiamond.enabled && main.btnFreeRune.enabled && main.btnFreeHeroFragment.enabled
                        && main._Shop.receiveFreeGoldButton.enabled && main._ItemShop.btnFreeFragment.enabled);
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void AtTheDailyCapTheHubAndShopsOpenWithTheFreeRewardsHidden()
        {
            var main = Hub(() =>
            {
                // ResetTime stamped now stops the daily reset, so the full counts of 10 and 5 stay
                // in freeGift.
                ObscuredPrefs.SetString("ResetTime", Stamp(TimeSpan.Zero));
                ObscuredPrefs.SetString("FreeGift", "{\"freeData\":[10,5,5,5,5,0,0,0]}");
                foreach (var key in new[] { "FreeDiamond", "TimeShop", "FreeRune", "FreeFragment", "HeroFragment" })
                    ObscuredPrefs.SetString(key, Stamp(TimeSpan.FromMinutes(30)));
            });
            // Each panel is opened so that its own start code runs against the full counts.
            Click("ShopControl.ButtonOpenShop");
            Click("ItemShopControl.ButtonOpenPanelItemShop");
            Click("MainControl.ButtonOpenPanelHero");
            Click("MainControl.ButtonOpenPanelRune");
            Run(0.1f);
            Assert.Empty(Engine.Exceptions);
            Assert.True(Shown("packageObject[1]"));   // Start ran to its end
            foreach (var button in new[] { "btnFreeDiamond", "receiveFreeGoldButton", "btnFreeRune", "btnFreeFragment", "btnFreeHeroFragment" })
                Assert.False(Shown(button), button);
            Assert.False(Shown("redPointMain[6]") || Shown("redPointMain[7]") || Shown("redPointMain[2]"));
        }

        [Fact]
        public void AFreeRewardWhoseWaitEndedHoursAgoIsReady()
        {
            var main = Hub(() =>
            {
                ObscuredPrefs.SetString("ResetTime", Stamp(TimeSpan.Zero));
                ObscuredPrefs.SetString("FreeGift", "{\"freeData\":[1,1,1,1,1,0,1,1]}");
                // Every wait stamp is 7 hours and 1 minute old, and the counters are below their
                // limits, so each reward should be ready at once.
                foreach (var key in new[] { "FreeDiamond", "TimeShop", "FreeRune", "FreeFragment", "HeroFragment", "FreeDialGold", "FreeDialDiamond" })
                    ObscuredPrefs.SetString(key, Stamp(new TimeSpan(7, 1, 0)));
            });
            // A ready reward shows the receive text in place of a countdown, and its button is
            // enabled.
            Assert.Equal("main_ui_receive", main.timeText.text);
            Assert.True(main.btnFreeDiamond.enabled);
            Assert.True(Shown("redPointMain[2]") && Shown("redPointMain[5]") && Shown("redPointMain[6]") && Shown("redPointMain[7]"));
            Click("ShopControl.ButtonOpenShop");
            Click("MainControl.ButtonOpenPanelRune");
            Click("MainControl.ButtonOpenPanelHero");
            Assert.True(main._Shop.receiveFreeGoldButton.enabled && main.btnFreeRune.enabled && main.btnFreeHeroFragment.enabled);
            Click("LeftFrameControl.ButtonOpenPanelBuyItem");   // the lucky draw's free draws
            Assert.Equal(("main_ui_free", "main_ui_free"), (main._Left.freeGoldText.text, main._Left.freeDiamondText.text));
        }

        /// <summary>
        /// Shared prefix of the product ids that the store logs and that PayManager.BuySuccess
        /// receives.
        /// </summary>
        const string Pay = "com.starlight.superhero.fight.pay.";

        [Fact]
        public void ShopRechargeOfferAndPacksEndUnpaidAndRestoreIsForApplesStoreOnly()
        {
            var main = Hub();
            Click("MainControl.ButtonAddDiamond");   // the diamond recharge offer is still on
            Assert.NotNull(Host.Named("PanelShopDiamond(Clone)"));
            Click("Dialogs.ButtonBuy");
            Click("ShopControl.ButtonBuy300Diamond");
            Click("ShopControl.ButtonBuy20000Gold");
            // Three store calls, each declined, so both balances stay at 0.
            Assert.Equal(new[] { Pay + "rechargediamond declined", Pay + "300diamond declined", Pay + "20000coin declined" }, Declined());
            Assert.Equal((0, 0), (Data.GetGold(), Data.GetDiamond()));

            PayManager.BuySuccess(Pay + "rechargediamond");   // behind the receipt check
            Run(0.1f);
            // A paid recharge closes the offer and adds its 800 diamonds.
            Assert.Null(Host.Named("PanelShopDiamond(Clone)"));
            Assert.Contains("diamondText: 800", Screen());
            Click("ShopControl.ButtonCloseDialog");
            Click("MainControl.ButtonAddDiamond");   // bought once: now the shop opens instead
            Assert.True(Shown("panelShop"));
            Click("ShopControl.ButtonRestore");
            // Restore only logs a failure on Android and grants nothing.
            Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", Engine.Log);
        }

        [Theory]
        [InlineData("60diamond", 0, 60)]
        [InlineData("800diamond", 0, 800)]
        [InlineData("66666coin", 133333, 0)]
        [InlineData("150000coin", 300000, 0)]
        [InlineData("rechargecoin", 300000, 0)]
        [InlineData("valuepackage", 150000, 1200)]
        public void EachPaidPackGrantsItsAmountBehindTheReceiptCheck(string product, int gold, int diamond)
        {
            var main = Hub();
            PayManager.BuySuccess(Pay + product);
            // Every pack starts from zero balances, so the expected values are exactly what the
            // pack grants.
            Assert.Equal((gold, diamond), (Data.GetGold(), Data.GetDiamond()));
            Assert.Contains("goldText: " + gold, Screen());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void ItemShopPagesBuyTheirOwnPackageWhichGrantsThatPagesSet()
        {
            var main = Hub();
            Click("ItemShopControl.ButtonOpenPanelItemShop");
            var names = new[] { "armor_Tornado_name", "armor_Tsunami_name", "armor_Lava_name" };
            for (int page = 0; page < 3; page++)
            {
                // Run(0.6f) lets the page slide finish before the page's name is read.
                if (page > 0) { Click("ItemShopControl.ButtonLeft"); Run(0.6f); }
                Assert.Contains("nameRightFrameText: " + names[page], Screen());
                Click("ItemShopControl.ButtonBuyItem");
                Assert.Equal(page + 1, Declined().Length);   // unpaid
                // The declined log entry gives the exact product id, which is then paid.
                PayManager.BuySuccess(Declined()[page].Replace(" declined", ""));
                Assert.True(Shown("panelSuccess"));
                Click("ItemShopControl.ButtonClosePanelSuccess");
            }
            // Each page adds its own set of four items, in page order: 32 to 35, 44 to 47, then 52
            // to 55.
            Assert.Equal(new[] { 32, 33, 34, 35, 44, 45, 46, 47, 52, 53, 54, 55 }, Data.GetItemBag().lstItems.Select(i => i.idItem));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TopBarTogglesSoundAndMusicAndGoesBackToTheTitle()
        {
            var main = Hub();
            var audio = AudioManager.Instance;
            Assert.True(audio.audi.isPlaying);   // the hub's music
            Click("TopControl.ButtonOpenPanelSetting");
            Click("TopControl.ButtonAudio");
            Click("TopControl.ButtonMusic");
            // Turning both off also stops the music that is playing.
            Assert.False(audio.isAudio || audio.isMusic || audio.audi.isPlaying);
            // Sprite 1 is the off image for sound, and sprite 0 is the on image for music.
            Assert.Same(main._Top.audioSprite[1], main._Top.btnAudioImage.sprite);
            Click("TopControl.ButtonMusic");
            Assert.True(audio.isMusic && audio.audi.isPlaying);
            Assert.Same(main._Top.musicSprite[0], main._Top.btnMusicImage.sprite);
            Click("TopControl.ButtonMusic");
            Load("Main");   // back in the hub the music stays off
            // Reloading Main keeps the same manager instance, so the music setting survives it.
            Assert.Same(audio, AudioManager.Instance);
            Assert.False(audio.isMusic || audio.audi.isPlaying);

            Click("TopControl.ButtonOpenPanelSelectPvP");   // PvP waits for level 16
            Assert.Contains(("", "pvp_condition_join"), TestSupport.Popups);
            Click("TopControl.ButtonOpenPanelContest");
            Assert.NotNull(Host.Named("PanelContest(Clone)").GetComponent<ContestControl>());

            Click("TopControl.ButtonBackToMenu");
            Run(0.1f);
            Assert.Equal("LoadingFirst", Scene);
            // Going back to the title removes this manager.
            Assert.True(AudioManager.Instance == null);   // the title's music takes over
        }

        [Fact]
        public void TopBarPromotionsEndUnpaidAndGrantTheirPacksBehindTheCheck()
        {
            // Tsunami is owned already, which the all-hero pack handles by giving fragments.
            var main = Hub(() => ObscuredPrefs.SetString("UnlockHero", "{\"hero\":[1,1,0,0,0]}"));
            Click("TopControl.ButtonOpenPanelPromotionalItem");
            Click("Dialogs.ButtonBuy");
            Click("Dialogs.ButtonClose");
            Run(0.1f);
            Click("TopControl.ButtonOpenPanelBuyAllHero");
            Click("Dialogs.ButtonBuy");
            // Both packs end declined, with nothing granted.
            Assert.Equal(new[] { Pay + "starterpackage declined", Pay + "epicpackage declined" }, Declined());

            PayManager.BuySuccess(Pay + "starterpackage");
            Run(0.1f);
            // The starter pack gives 15000 gold, 120 diamonds and items 56 to 59, and hides its
            // package.
            Assert.Equal((15000, 120), (Data.GetGold(), Data.GetDiamond()));
            Assert.Equal(new[] { 56, 57, 58, 59 }, Data.GetItemBag().lstItems.Select(i => i.idItem));
            Assert.True(Shown("panelBuyed") && !Shown("packageObject[1]"));
            Assert.Contains("itemNumberText[0]: x15000", Screen());

            PayManager.BuySuccess(Pay + "runepackage");
            // The rune pack gives 30 of item 7.
            Assert.Equal(30, Data.NumberItem(7));

            // Every hero: Tsunami, already owned, comes as 30 of its fragments first.
            PayManager.BuySuccess(Pay + "epicpackage");
            Assert.True(Shown("panelDialogAllHero"));
            Assert.Equal(30, Data.NumberItem(110));
            Click("TopControl.ButtonClosePanelDialogAllHero");
            // After the dialog closes, every hero's flag is 1 and the buy-all button is gone.
            Assert.All(Data.GetUnlockHero().hero, h => Assert.Equal(1, h));
            Assert.Contains("nameDialogUnlockHeroText: main_ui_nameTornado", Screen());
            Assert.False(Shown("buttonBuyAllHeroObject"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void MissionsShowTheirProgressAFinishedOneGivesItsRewardAndAnOpenOneLeadsToItsScreen()
        {
            // Mission 4 (index 3) is at 3 of 3 and so is ready, which lights the mission red
            // point.
            var main = Hub(() => ObscuredPrefs.SetString("Mission", "{\"saveMission\":[0,1,0,3,0,0,0,0,0,0]}"));
            Assert.True(Shown("redPointMain[0]"));
            Click("LeftFrameControl.ButtonOpenPanelMission");
            var screen = Screen();
            Assert.Contains("taskValueNumber[1]: 1 / 5", screen);
            Assert.Contains("taskValueNumber[3]: 3 / 3", screen);
            Assert.Contains("taskValueNumber[9]: 0 / 1", screen);
            Click("LeftFrameControl.ButtonReceive4");   // two Large EXP Books
            // The reward is 2 of item 3, and the mission is set to -1 to mark it as claimed.
            Assert.Equal((2, -1), (Data.NumberItem(3), Data.GetMission(4)));
            Assert.True(Shown("panelReceived"));
            // The claimed mission's button is disabled and the red point goes out.
            Assert.False(main._Left.missionButton[3].enabled);
            Assert.False(Shown("redPointMain[0]"));
            Click("LeftFrameControl.ButtonClosePanelReceived");
            Click("LeftFrameControl.ButtonReceive1");   // not done yet: the bag, where items are upgraded
            Assert.True(Shown("panelBag") && !Shown("panelMission"));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void SignInGivesTodaysCellOnceAndDayTwoUnlocksTsunami()
        {
            var main = Hub();
            Run(0.6f);   // the calendar fills half a second after the start
            Assert.True(Shown("redPointMain[1]"));
            Click("LeftFrameControl.ButtonOpenPanelLoginMission");
            Click("SignRewardControl.ButtonClick");   // day 1: 5000 gold
            // Day 1 adds 5000 gold to the 0 start.
            Assert.Equal(5000, Data.GetGold());
            Assert.Contains("numberDayText: 1 / 30", Screen());
            Assert.True(Shown("panelDialogSignReward"));
            Assert.Throws<InvalidOperationException>(() => Click("SignRewardControl.ButtonClick"));   // no cell left today

            // A SaveSign stamp one day old makes the calendar treat this as the next day.
            ObscuredPrefs.SetString("SaveSign", Stamp(TimeSpan.FromDays(1)));   // the next day
            Click("LeftFrameControl.ButtonOpenPanelLoginMission");
            Click("SignRewardControl.ButtonClick");
            Assert.Equal(1, Data.GetUnlockHero().hero[1]);
            // Day 2 unlocks Tsunami and sets turnOff[3].
            Assert.Equal(1, Data.GetTurnOffPackage().turnOff[3]);
            Assert.Contains("nameDialogUnlockHeroText: main_ui_nameTsunami", Screen());
            Assert.Contains("numberDayText: 2 / 30", Screen());
            // Gold stays at 5000, so day 2 gives no gold.
            Assert.Equal(5000, Data.GetGold());
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void VipPurchaseEndsUnpaidAndWhenPaidSetsVipAndItsPackage()
        {
            var main = Hub();
            Click("LeftFrameControl.ButtonOpenPanelVip");
            Run(0.1f);
            Assert.True(Shown("packageObject"));   // the VIP dialog's package
            Click("Dialogs.ButtonBuy");
            Assert.Equal(new[] { Pay + "vip declined" }, Declined());
            Assert.Equal(0, Data.vip);
            PayManager.BuySuccess(Pay + "vip");
            Run(0.1f);
            // A paid VIP sets vip to 1 and turnOff[6], and the VIP panel closes.
            Assert.Equal((1, 1), (Data.vip, Data.GetTurnOffPackage().turnOff[6]));
            Assert.Null(Host.Named("PanelVip(Clone)"));
            Click("LeftFrameControl.ButtonOpenPanelVip");
            Run(0.1f);
            // After the purchase the VIP package is hidden.
            Assert.False(Shown("packageObject"));
        }

        [Fact]
        public void LuckyDrawOnceOrTenTimesForGoldOrDiamondsWithAFreeDrawOnItsCooldown()
        {
            var main = Hub(() => { ObscuredPrefs.SetInt("Gold", 90000); ObscuredPrefs.SetInt("Diamond", 450); });
            // Sums the item counts in the bag; each draw adds one, so this counts the draws.
            Func<int> drawn = () => Data.GetItemBag().lstItems.Sum(i => i.numberItem);
            Click("LeftFrameControl.ButtonOpenPanelBuyItem");
            Assert.Equal("main_ui_free", main._Left.freeGoldText.text);
            Click("LeftFrameControl.ButtonOpenOnceByGold");   // free
            // The free draw costs nothing, and the label changes to the next draw's price of
            // 10000.
            Assert.Equal((90000, 1, "10000"), (Data.GetGold(), drawn(), main._Left.freeGoldText.text));
            Run(0.1f);
            Assert.StartsWith("4 : 5", main._Left.freeDialGoldTimeText.text);
            Click("LeftFrameControl.ButtonOpenOnceByGold");
            Click("LeftFrameControl.ButtonRebuy");
            // 90000 - 2 x 10000 = 70000 gold, and 1 + 2 = 3 draws.
            Assert.Equal((70000, 3), (Data.GetGold(), drawn()));
            Click("LeftFrameControl.ButtonOpenTenByGold");   // 80000: short
            Assert.Equal((70000, 3), (Data.GetGold(), drawn()));
            Assert.NotNull(Host.Named("PanelShopGold(Clone)"));

            Click("LeftFrameControl.ButtonOpenOnceByDiamond");   // free
            Assert.Equal("50", main._Left.freeDiamondText.text);
            Click("LeftFrameControl.ButtonOpenTenByDiamond");
            // The free draw, then ten draws for 400: 450 - 400 = 50 diamonds, and 3 + 1 + 10 = 14
            // draws.
            Assert.Equal((50, 14), (Data.GetDiamond(), drawn()));
            Assert.Contains("itemNameBuyedText[9]: ItemInfo/item_name_", Screen());
            Click("LeftFrameControl.ButtonOpenOnceByDiamond");
            // One more draw costs 50, which leaves 0, and the count reaches 15.
            Assert.Equal((0, 15), (Data.GetDiamond(), drawn()));
            // freeData[6] and [7] count the free gold and diamond draws.
            Assert.Equal(new[] { 1, 1 }, Data.GetFreeGift().freeData.Skip(6));

            // Hours later, the countdowns still running: both free draws are back.
            ObscuredPrefs.SetString("FreeDialGold", Stamp(TimeSpan.FromMinutes(60.5)));
            // The diamond draw's stamp is 6 hours, 10 minutes and 30 seconds old, so its longer
            // wait has ended too.
            ObscuredPrefs.SetString("FreeDialDiamond", Stamp(new TimeSpan(6, 10, 30)));
            Run(0.1f);
            Assert.Equal(("main_ui_free", "main_ui_free"), (main._Left.freeGoldText.text, main._Left.freeDiamondText.text));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void GiftCodePanelShowsTheUserId()
        {
            Hub();
            // userId is static, so it is reset at the end for the other tests.
            SaveGameController.userId = "player-7";
            Click("LeftFrameControl.ButtonOpenPanelGiftCode");
            Assert.Contains("_txtUserID: UserID: player-7", Screen());
            SaveGameController.userId = "";
        }

        [Fact]
        public void ContestSendsAHeroThenPaysOnTheSkipAndAfterTheWaitTwoTurnsADay()
        {
            var main = Hub(() =>
            {
                ObscuredPrefs.SetInt("Diamond", 150);
                // Lava at level 50 and star 5 gives the 100 % rate checked below.
                ObscuredPrefs.SetString("HeroInfos", "{\"lstInfo\":[{\"level\":50,\"star\":5,\"exp\":0,\"levelSkill1\":1,\"levelSkill2\":1,\"levelSkill3\":1}]}");
            });
            Click("TopControl.ButtonOpenPanelContest");
            Run(0.1f);
            Click("ContestControl.ButtonChooseContest1");
            Click("ContestControl.ButtonHero1");   // Lava
            Assert.Contains("ratePercent: 100 %", Screen());
            Click("ContestControl.ButtonGo");
            Run(1.1f);
            var contest = Host.Get<ContestControl>();
            // The label starts at 1:59 after a second, which fits the two-hour wait that is
            // backdated below.
            Assert.StartsWith("1:59:", contest.timeText.text);   // on the device clock
            // coin is the skip price in diamonds, 99 or 100 depending on how far the clock has
            // moved.
            Assert.InRange(contest.coin, 99, 100);

            Click("ContestControl.ButtonGo");   // skip the wait for about 100 diamonds
            // Skipping finishes the turn at once and adds 8000 exp.
            Assert.Equal(8000, Data.GetExp(0));
            Assert.InRange(Data.GetGold(), 500, 999);
            // 150 - 100 or 99 leaves 50 or 51, and the reward then adds 2 to 4 diamonds.
            Assert.InRange(Data.GetDiamond(), 50 + 2, 51 + 4);
            Assert.Contains("turnNumberText[0]: 1 / 2", Screen());

            Click("ContestControl.ButtonGo");   // the second turn, waited out
            // Backdating turn 2's start by two hours makes its wait already over.
            Data.SetTimeContest(1, DateTime.Now.AddHours(-2).ToBinary());
            Click("ContestControl.ButtonChooseContest1");
            Assert.Contains("nameButtonGoText: Challenge/challenge_receive", Screen());
            Click("ContestControl.ButtonGo");
            // The second turn adds another 8000 exp, 16000 in all, and uses up the day's two
            // turns.
            Assert.Equal(16000, Data.GetExp(0));
            Assert.Contains("turnNumberText[0]: 0 / 2", Screen());
            Assert.Contains("nameButtonGoText: Challenge/challenge_out_turn", Screen());
            Assert.Contains("unlockContestText[0]: Challenge/challenge_close", Screen());
            Click("ContestControl.ButtonGo");   // no turn left today
            // With no turn left, Go opens the fail dialog.
            Assert.True(Engine.IsActive(contest.dialogFail));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void BagTutorialRunsInMainAndGoesOnToTheMap()
        {
            // Tut 1 is the bag step, which runs inside Main.
            var main = Hub(() => ObscuredPrefs.SetInt("Tut", 1));
            var tut = TutorialIndex.Instance;
            Assert.True(Shown("panelTut2") && Shown("arrowTut"));
            Assert.Equal("tutorial_log_6", tut.tutText.text);
            Click("MainControl.ButtonOpenPanelBag");
            Assert.Equal("tutorial_log_7", tut.tutText.text);
            Assert.Equal(new[] { 92 }, Data.GetItemBag().lstItems.Select(i => i.idItem));
            // During this step the first grid button's canvas is set to sorting order 102.
            Assert.Equal(102, main._Spawn.lstItem[0].GetComponent<Canvas>().sortingOrder);
            BagButton(main, 0).ButtonClickItem();
            Click("MainControl.ButtonAddItemToSlot");
            Click("MainControl.ButtonClosePanelBag");
            Assert.Equal("tutorial_log_8", tut.tutText.text);
            Assert.Equal(92, Data.GetHeroSlotObject().lstItemSlots[0].lstSlot[0].idItem);
            Click("MainControl.ButtonOpenMap");
            Run(0.1f);
            // Opening the map moves Tut on to 2 and loads Map.
            Assert.Equal((2, "Map"), (ObscuredPrefs.GetInt("Tut"), Scene));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void RuneAndHeroTutorialEndsTheTutorialAndReturnsToMain()
        {
            var main = Hub(() => ObscuredPrefs.SetInt("Tut", 7));
            Assert.True(Shown("diamlogReceiveRune"));
            Click("TutorialIndex.ButtonCloseReceiveRuneTut");   // 20 Life rune fragments
            Run(0.1f);
            Assert.Contains("titleText[0]: NewHero/key_nameAtlas", Screen());
            Click("BuyHero.ButtonClose");
            Click("MainControl.ButtonOpenPanelRune");
            main.runeObject[0].GetComponent<RuneControl>().ButtonClick();
            Click("MainControl.ButtonUpgrateRune");
            Click("MainControl.ButtonClosePanelRune");
            // The rune goes from 0 to 1 for 3 fragments: 20 - 3 = 17.
            Assert.Equal((1, 17), (Data.GetRune().level[0], Data.NumberItem(6)));
            Assert.Equal("tutorial_log_16", TutorialIndex.Instance.tutText.text);
            Click("TutorialIndex.ButtonClickOnScreen");
            Run(0.1f);
            // Tapping the screen ends the tutorial with Tut 8, and typeLoading 0 sends the loading
            // screen on to Main.
            Assert.Equal((8, "Loading", 0), (ObscuredPrefs.GetInt("Tut"), Scene, LoadingController.typeLoading));
            Assert.Empty(Engine.Exceptions);
        }

        [Fact]
        public void TutorialStepsOutsideMainLeaveForTheirScene()
        {
            Hub(() => ObscuredPrefs.SetInt("Tut", 0));
            Run(0.1f);
            // Tut 0 leaves Main at once for Loading with typeLoading 1, the GamePlay route.
            Assert.Equal(("Loading", 1), (Scene, LoadingController.typeLoading));
            Hub(() => ObscuredPrefs.SetInt("Tut", 2));
            Run(0.1f);
            // Tut 2 leaves Main for Map.
            Assert.Equal("Map", Scene);
        }
    }
}
